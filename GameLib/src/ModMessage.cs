namespace GameLib
{
  /// <summary>
  /// Provides the properties and methods of a mod message.
  /// </summary>
  [System.Serializable]
  public class ModMessage<T> : AbstractModMatcher<T>, IModMessage<T> where T : IMod
  {
    /// <summary>
    /// Initializes an instance of the <see cref="ModMessage&lt;T&gt;"/> class.
    /// </summary>
    public ModMessage(T owner, string path, string filePattern, string message, bool ifMissing)
    {
      // The full constructor. The shorter overloads pass null for the path and message and false
      // for IfMissing.
      this.Owner = owner;
      this.FilePath = path;
      this.FilePattern = filePattern;
      this.Message = message;
      // The string overload maps only "1" to true. Any other text gives false, and null throws.
      this.IfMissing = ifMissing;
    }

    /// <summary>
    /// Initializes an instance of the <see cref="ModMessage&lt;T&gt;"/> class.
    /// </summary>
    public ModMessage(T owner, string filePattern)
      : this(owner, null, filePattern, null, false)
    { }

    /// <summary>
    /// Initializes an instance of the <see cref="ModMessage&lt;T&gt;"/> class.
    /// </summary>
    public ModMessage(T owner, string path, string filePattern)
      : this(owner, path, filePattern, null, false)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ModMessage&lt;T&gt;"/> class.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="filePattern">The file pattern.</param>
    /// <param name="message">The message.</param>
    /// <param name="ifMissing">If missing.</param>
    public ModMessage(T owner, string path, string filePattern, string message, string ifMissing) : this(owner, path, filePattern, message, ifMissing.Equals("1")) { }

    /// <summary>
    /// Initializes an instance of the <see cref="ModMessage&lt;T&gt;"/> class.
    /// </summary>
    public ModMessage(T owner)
    {
      // Only the owner is set. FilePattern stays null, so Matches returns false until a pattern is
      // assigned.
      this.Owner = owner;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ModMessage&lt;T&gt;"/> class.
    /// </summary>
    public ModMessage()
    { }

    /// <summary>
    /// Gets or sets a value indicating whether [if missing].
    /// </summary>
    /// <value><c>true</c> if [if missing]; otherwise, <c>false</c>.</value>
    public bool IfMissing { get; set; }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>The clone.</returns>
    public override object Clone()
    {
      // MemberwiseClone is shallow, so the clone shares the same Owner mod and strings.
      return this.MemberwiseClone();
    }
  }
}
