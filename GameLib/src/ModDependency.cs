namespace GameLib
{
  /// <summary>
  /// Provides the properties and methods of a mod dependency.
  /// </summary>
  [System.Serializable]
  public class ModDependency<T> : AbstractModMatcher<T>, IModDependency<T> where T : IMod
  {
    /// <summary>
    /// Initializes an instance of the <see cref="ModDependency&lt;T&gt;"/> class.
    /// </summary>
    public ModDependency(T owner, string path, string filePattern, string message)
    {
      // The full constructor. The shorter overloads pass null for the path and message.
      this.Owner = owner;
      this.FilePath = path;
      this.FilePattern = filePattern;
      this.Message = message;
    }

    /// <summary>
    /// Initializes an instance of the <see cref="ModDependency&lt;T&gt;"/> class.
    /// </summary>
    public ModDependency(T owner, string filePattern)
      : this(owner, null, filePattern, null)
    { }

    /// <summary>
    /// Initializes an instance of the <see cref="ModDependency&lt;T&gt;"/> class.
    /// </summary>
    public ModDependency(T owner, string path, string filePattern)
      : this(owner, path, filePattern, null)
    { }

    /// <summary>
    /// Initializes an instance of the <see cref="ModDependency&lt;T&gt;"/> class.
    /// </summary>
    public ModDependency(T owner)
    {
      // Only the owner is set. FilePattern stays null, so Matches returns false until a pattern is
      // assigned.
      this.Owner = owner; 
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ModDependency&lt;T&gt;"/> class.
    /// </summary>
    public ModDependency()
    { }

    #region IModDependency<T> Members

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
