namespace GameLib
{
  using System.Text.RegularExpressions;
  using System.Xml.Serialization;

  /// <summary>
  /// Defines the basic functionalities of a IModMatcher.
  /// </summary>
  [System.Serializable]
  public abstract partial class AbstractModMatcher<T> : IModMatcher<T> where T : IMod
  {
    #region IModMatcher<T> Members

    /// <summary>
    /// Called when a mod matches against this instance.
    /// </summary>
    public event System.EventHandler<ModMatcherEventArgs> ModMatchHandled;

    /// <summary>
    /// Called when a mod does not match against this instance.
    /// </summary>
    public event System.EventHandler<ModMatcherEventArgs> ModMatchUnhandled;

    /// <summary>
    /// Handles the mod: raises ModMatchHandled when it matches, otherwise ModMatchUnhandled.
    /// </summary>
    /// <param name="matcher">The matcher.</param>
    /// <param name="conflictingMod">The conflicting mod.</param>
    /// <returns>True if the mod was handled, false otherwise.</returns>
    public virtual bool Handle(IModMatcher<IMod> matcher, IMod conflictingMod)
    {
      bool handled = conflictingMod is T && this.Matches((T)conflictingMod);
      System.EventHandler<ModMatcherEventArgs> handler = handled ? this.ModMatchHandled : this.ModMatchUnhandled;
      if (handler != null)
      {
        handler(this, new ModMatcherEventArgs(matcher, conflictingMod));
      }

      return handled;
    }

    /// <summary>
    /// Match against the supplied list of mods, leaving out the mods of the exclude list.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    /// <param name="excludeMods">The mods to exclude.</param>
    /// <returns>The list of mods that matched</returns>
    public virtual IModCollection<T> Match(IModCollection<T> modList, IModCollection<T> excludeMods)
    {
      IModCollection<T> matches = new ModCollection<T>(modList.Owner);
      foreach (T mod in modList)
      {
        if (this.Matches(mod) && !excludeMods.ContainsMod(mod))
        {
          matches.Add(mod);
        }
      }

      return matches;
    }

    /// <summary>
    /// Test if this mod matcher matched any of the mods in the given list, leaving out the mods of
    /// the exclude list.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    /// <param name="excludeMods">The mods to exclude.</param>
    public virtual bool Matches(IModCollection<T> modList, IModCollection<T> excludeMods)
    {
      return this.Match(modList, excludeMods).Count > 0;
    }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>The clone.</returns>
    public abstract object Clone();

    /// <summary>
    /// Gets the mod that matched against this matcher.
    /// </summary>
    /// <value>The mod.</value>
    [XmlIgnore]
    public T Owner { get; set; }

    /// <summary>
    /// Gets or sets the path (folder) to where the match is located.
    /// </summary>
    /// <value>The file path.</value>
    /// <remarks>
    /// The path does only make sense if the file has been extracting in nested folders such as
    /// Mod1\Data.bsa, Mod2\Data.bsa.
    /// 
    /// In such a case the file pattern may be data\\meshes\\*.png matching both files.
    /// </remarks>
    public string FilePath { get; set; }

    /// <summary>
    /// Gets or sets the file pattern.
    /// </summary>
    /// <value>The file pattern.</value>
    /// <remarks>
    /// The file pattern is a regex pattern is used to locate files within the other mod.
    /// </remarks>
    public string FilePattern { get; set; }

    /// <summary>
    /// Gets or sets the message
    /// </summary>
    /// <value>The message.</value>
    /// <remarks>
    /// The message is an optional message shown when the conflict has been evaluated.
    /// </remarks>
    public string Message { get; set; }

    /// <summary>
    /// Gets or sets the priority.
    /// </summary>
    /// <value>
    /// The priority.
    /// </value>
    public int Priority { get; set; }

    /// <summary>
    /// Match against the supplied list of mods and returns a list of mods that matched the matcher.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    /// <returns>The list of mods that matched the matcher.</returns>
    public virtual IModCollection<T> Match(IModCollection<T> modList)
    {
      // With no explicit exclusion, the owner mod is excluded, so a rule never reports the mod
      // that declares it.
      return this.Match(modList, this.Owner);
    }

    /// <summary>
    /// Match the mods against this matcher.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    /// <param name="excludeMod">The mod to exclude.</param>
    /// <returns>The list of mods that matched</returns>
    public virtual IModCollection<T> Match(IModCollection<T> modList, T excludeMod)
    {
      // Match all the other mods, excluding the given mod.
      IModCollection<T> excludeCollection = new ModCollection<T>(this.Owner.Owner as IGame<T>);
      // A one-element exclusion collection lets this overload reuse the collection-based Match.
      excludeCollection.Add(excludeMod);

      return this.Match(modList, excludeCollection);
    }

    /// <summary>
    /// Test if this mod matcher matched any of the mods in the given list.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    public virtual bool Matches(IModCollection<T> modList)
    {
      // An empty exclusion collection excludes nothing beyond the owner, which Matches(T) already
      // skips.
      return this.Matches(modList, new ModCollection<T>(this.Owner.Owner as IGame<T>));
    }

    /// <summary>
    /// Test if this mod matcher matched any of the mods in the given list.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    /// <param name="excludeMod">The mod to exclude.</param>
    public virtual bool Matches(IModCollection<T> modList, IMod excludeMod)
    {
      IModCollection<T> excludeCollection = new ModCollection<T>(this.Owner.Owner as IGame<T>);
      // The cast to T throws if excludeMod is not of the matcher's mod type.
      excludeCollection.Add((T)excludeMod);

      return this.Matches(modList, excludeCollection);
    }

    /// <summary>
    /// Returns a value indicating whether the file pattern matches the given mod.
    /// </summary>
    /// <param name="theMod">The mod.</param>
    public virtual bool Matches(T theMod)
    {
      // A mod never matches its own rule.
      if (theMod.Equals(this.Owner))
      {
        return false;
      }
      else if (string.IsNullOrEmpty(this.FilePattern))
      {
        // A null or empty pattern matches nothing.
        return false;
      }

      // Check if the pattern should be escaped.
      string pattern = (this.FilePattern.Substring(0, 1).Equals("@")) ? this.FilePattern.Substring(1) : Regex.Escape(this.FilePattern);

      // Check if the given mod matches the file pattern.
      Regex fileRegex = new Regex(pattern, RegexOptions.IgnoreCase);
      // A leading "@" marks the rest as a raw regex. Any other pattern is escaped and matched
      // literally, ignoring case, anywhere in the mod Id. For example, "Foo.esp" matches Id
      // "MyFoo.esp" but not "FooXesp", while "@^Foo.*\.esp$" is used as written. A new Regex is
      // built on every call.
      return fileRegex.IsMatch(theMod.Id);
    }
    #endregion
  }
}
