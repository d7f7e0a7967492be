namespace GameLib
{
  /// <summary>
  /// Provides the properties and methods of a mod conflict.
  /// </summary>
  [System.Serializable]
  public class ModConflict<T> : AbstractModMatcher<T>, IModConflict<T> where T : IMod
  {
    #region Constructors
    /// <summary>
    /// Initializes an instance of the <see cref="ModConflict&lt;T&gt;"/> class.
    /// </summary>
    public ModConflict(T owner, string path, string filePattern, string message, bool obsolete)
    {
      // The full constructor. The shorter overloads pass null for the path and message and false
      // for obsolete.
      this.Owner = owner;
      this.FilePath = path;
      this.FilePattern = filePattern;
      this.Message = message;
      // The string overload maps only "1" to true. Any other text gives false, and null throws.
      this.Obsolete = obsolete;
    }

    /// <summary>
    /// Initializes an instance of the <see cref="ModConflict&lt;T&gt;"/> class.
    /// </summary>
    public ModConflict(T owner, string filePattern)
      : this(owner, null, filePattern, null, false)
    { }

    /// <summary>
    /// Initializes an instance of the <see cref="ModConflict&lt;T&gt;"/> class.
    /// </summary>
    public ModConflict(T owner, string path, string filePattern)
      : this(owner, path, filePattern, null, false)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ModConflict&lt;T&gt;"/> class.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="path">The path to the directory containing the conflicting file.</param>
    /// <param name="filePattern">The file pattern.</param>
    /// <param name="message">The message.</param>
    /// <param name="obsolete">if set to <c>true</c> [obsolete].</param>
    public ModConflict(T owner, string path, string filePattern, string message, string obsolete) : this(owner, path, filePattern, message, obsolete.Equals("1")) { }

    /// <summary>
    /// Initializes an instance of the <see cref="ModConflict&lt;T&gt;"/> class.
    /// </summary>
    public ModConflict(T owner)
    {
      // Only the owner is set. FilePattern stays null, so Matches returns false until a pattern is
      // assigned.
      this.Owner = owner;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ModConflict&lt;T&gt;"/> class.
    /// </summary>
    public ModConflict()
    { }
    #endregion

    #region IModConflict<T> Members

    /// <summary>
    /// Gets or sets a value indicating whether this mod is obsolete.
    /// </summary>
    /// <value>
    /// <c>true</c> if this mod is obsolete; otherwise, <c>false</c>.
    /// </value>
    public bool Obsolete { get; set; }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>The clone.</returns>
    public override object Clone()
    {
      // MemberwiseClone is shallow, so the clone shares the same Owner mod and strings.
      return this.MemberwiseClone();
    }
    #endregion
  }
}
