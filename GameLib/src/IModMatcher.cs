namespace GameLib
{
  /// <summary>
  /// Defines the functionalities of a mod matcher which is the base for conflict, dependency and message.
  /// </summary>
  public interface IModMatcher : System.ICloneable
  {
    /// <summary>
    /// Gets or sets the file pattern.
    /// </summary>
    /// <value>The file pattern to match against.</value>
    string FilePattern { get; set; }

    /// <summary>
    /// Gets or sets a value indicating the message.
    /// </summary>
    /// <value>The message.</value>
    string Message { get; set; }

    /// <summary>
    /// Gets or sets a value indicating the priority.
    /// </summary>
    /// <value>The priority.</value>
    int Priority { get; set; }
  }

  /// <summary>
  /// Identifies the conflicts, dependencies and messages matching a mod.
  /// Also implements non-generic IModMatcher and ICloneable, so matchers can be copied and handled
  /// without knowing T.
  /// </summary>
  /// <typeparam name="T">The type of mod.</typeparam>
  public interface IModMatcher<T> : IModMatcher, System.ICloneable where T : IMod
  {
    /// <summary>
    /// Called when file patterns matches against this instance.
    /// </summary>
    event System.EventHandler<ModMatcherEventArgs> ModMatchHandled;

    /// <summary>
    /// Called when a file pattern does not match against this instance.
    /// </summary>
    event System.EventHandler<ModMatcherEventArgs> ModMatchUnhandled;

    /// <summary>
    /// Gets or sets the mod that matched against this matcher.
    /// </summary>
    /// <value>The mod.</value>
    T Owner { get; set; }

    /// <summary>
    /// Gets or sets a value indicating the file pattern.
    /// </summary>
    /// <value>The file pattern.</value>
    /// <remarks>
    /// This pattern is the pattern used to locate files within the mod.
    /// </remarks>
    string FilePattern { get; set; }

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
    string FilePath { get; set; }

    /// <summary>
    /// Gets or sets a value indicating the message.
    /// </summary>
    /// <value>The message.</value>
    /// <remarks>
    /// This message will be shown if the mod matches the given pattern.
    /// </remarks>
    string Message { get; set; }

    /// <summary>
    /// Handles the mod.
    /// </summary>
    /// <param name="matcher">The matcher.</param>
    /// <param name="conflictingMod">The conflecting mod.</param>
    /// <returns>True if the mod was handled, false otherwise.</returns>
    bool Handle(IModMatcher<IMod> matcher, IMod conflictingMod);

    /// <summary>
    /// Determines whether the given mod matches.
    /// </summary>
    /// <param name="theMod">The mod.</param>
    /// <returns>
    ///   <c>true</c> if the given mod matches; otherwise, <c>false</c>.
    /// </returns>
    bool Matches(T theMod);

    /// <summary>
    /// Determines whether any mod of the given list matches.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    bool Matches(IModCollection<T> modList);

    /// <summary>
    /// Matches accepts any IMod to exclude, while Match requires a T.
    /// </summary>
    bool Matches(IModCollection<T> modList, IMod excludeMod);

    /// <summary>
    /// Determines whether any mod of the given list, other than the excluded mods, matches.
    /// </summary>
    bool Matches(IModCollection<T> modList, IModCollection<T> excludeMods);

    /// <summary>
    /// Match against the supplied list of mods and returns a list of mods that matched the matcher.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    /// <returns>The list of mods that matched the matcher.</returns>
    IModCollection<T> Match(IModCollection<T> modList);

    /// <summary>
    /// Match against the supplied list of mods and excludes mods included in the exclude mod.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    /// <param name="excludeMod">The mod to exclude.</param>
    /// <returns>The list of mods that matched the matcher.</returns>
    IModCollection<T> Match(IModCollection<T> modList, T excludeMod);

    /// <summary>
    /// Match against the supplied list of mods and excludes the mods in the exclude list.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    /// <param name="excludeMods">The mods to exclude.</param>
    /// <returns>The list of mods that matched the matcher.</returns>
    IModCollection<T> Match(IModCollection<T> modList, IModCollection<T> excludeMods);
  }
}
