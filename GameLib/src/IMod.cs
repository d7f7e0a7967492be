namespace GameLib
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Provides the properties an methods of a mod.
  /// </summary>
  public interface IMod : ICloneable
  {
    /// <summary>
    /// Occurs when the mod has changed.
    /// </summary>
    event EventHandler<ModChangedEventArgs> ModChanged;

    /// <summary>
    /// Gets the active instance of the game that the mod is associated with.
    /// </summary>
    IGame Owner { get; }

    /// <summary>
    /// Gets or sets a value indicating the unique id of a mod.
    /// </summary>
    /// <value>The id of the mod</value>
    string Id { get; set; }

    /// <summary>
    /// Gets or sets a value indicating the name of the mod.
    /// </summary>
    /// <value>The name of the mod.</value>
    string Title { get; set; }

    /// <summary>
    /// Gets or sets a value indicating the file location associated with the mod.
    /// </summary>
    /// <value>The file location of the mod.</value>
    string File { get; set; }

    /// <summary>
    /// Gets or sets a value indicating the URI where the mod can be obtained.
    /// </summary>
    /// <value>The URI of the mod.</value>
    Uri Uri { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this mod is obsolete.
    /// </summary>
    /// <value>True if the mod is obsolete, otherwise false.</value>
    bool Obsolete { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this mod is outdated.
    /// </summary>
    /// <value>True if the mod is outdated, otherwise false.</value>
    bool Outdated { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this mod is a patch.
    /// </summary>
    /// <value>True if the mod is a patch, otherwise false.</value>
    bool Patch { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this mod is required.
    /// </summary>
    /// <value>True if the mod is required, otherwise false.</value>
    bool Required { get; set; }

    /// <summary>
    /// Gets the state of the mod.
    /// </summary>
    /// <value>The state of the mod.</value>
    ModState State { get; }

    /// <summary>
    /// A list of this mod's conflicts.
    /// </summary>
    /// <value>A collection of conflicts that this mod would have if activated.</value>
    /// <remarks>
    /// Conflicts are automatically detected and stored in this property.
    /// </remarks>
    IList<IModConflict<IMod>> Conflicts { get; }

    /// <summary>
    /// A list of this mod's dependencies.
    /// </summary>
    /// <value>A list of dependencies that this mod has, regardless if they are satisfied or not.</value>
    /// <remarks>
    /// Dependencies are automatically detected and added to the inner list.
    /// </remarks>
    IList<IModDependency<IMod>> Dependencies { get; }

    /// <summary>
    /// A list of this mod's messages.
    /// </summary>
    /// <value>A list of messages that is relevant to this mod.</value>
    IList<IModMessage<IMod>> Messages { get; }

    /// <summary>
    /// Gets a value indicating whether this instance is active.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is active; otherwise, <c>false</c>.
    /// </value>
    bool IsActive { get; set; }

    /// <summary>
    /// Conflicts, Dependencies and Messages have no setters. These methods and the Remove methods
    /// change their contents.
    /// </summary>
    void AddConflict(IModConflict<IMod> conflict);

    void AddDependency(IModDependency<IMod> dependency);

    void AddMessage(IModMessage<IMod> message);

    /// <summary>
    /// The three Find...With... methods return the rule objects themselves. FindMatchingConflicts
    /// and its siblings return the matched mods instead.
    /// </summary>
    IList<IModConflict<IMod>> FindConflictsWithMatches(IModCollection<IMod> modList);

    /// <summary>
    /// Returns dependency rules, not the mods that satisfy them.
    /// </summary>
    IList<IModDependency<IMod>> FindDependenciesWithoutMatches(IModCollection<IMod> modList);

    IList<IModMessage<IMod>> FindMessagesWithMatches(IModCollection<IMod> modList);

    /// <summary>
    /// Gets the conflicts matching the supplied mod list.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    /// <returns>The intersection between the mods current conflicts and modlist.</returns>
    IModCollection<IMod> FindMatchingConflicts(IModCollection<IMod> modList);

    /// <summary>
    /// Gets the messages matching the supplied mod list.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    /// <returns>The intersection between the mods current messages and modlist.</returns>
    IModCollection<IMod> FindMatchingMessages(IModCollection<IMod> modList);

    /// <summary>
    /// Gets the dependencies satisfied by the supplied mod list.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    /// <returns>The intersection between the mods current dependencies and modlist.</returns>
    IModCollection<IMod> FindMatchingDependencies(IModCollection<IMod> modList);

    /// <summary>
    /// Like FindDependenciesWithoutMatches, this returns dependency rules rather than mods.
    /// </summary>
    IList<IModDependency<IMod>> FindMissingDependencies(IModCollection<IMod> modList);

    /// <summary>
    /// Determines whether ths mod has conflicts with mods in the given modList.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    /// <returns>True if the conflict matches any mods in the supplied mod list, otherwise false.</returns>
    bool HasMatchingConflicts<T>(IModCollection<T> modList) where T : IMod;

    /// <summary>
    /// Determines whether ths mod has messages matching mods in the given modList.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    /// <returns>True if the conflict matches any mods in the supplied mod list, otherwise false.</returns>
    bool HasMatchingMessages<T>(IModCollection<T> modList) where T : IMod;

    /// <summary>
    /// Determines whether ths mod has dependencies matching mods in the given modList.
    /// </summary>
    /// <param name="modList">The mod list.</param>
    /// <returns>True if the conflict matches any mods in the supplied mod list, otherwise false.</returns>
    bool HasMatchingDependencies<T>(IModCollection<T> modList) where T : IMod;

    /// <summary>
    /// Like the other Has... methods, this is generic over the list's mod type. The Find methods
    /// take IModCollection&lt;IMod&gt; instead.
    /// </summary>
    bool HasMissingDependencies<T>(IModCollection<T> modList) where T : IMod;

    /// <summary>
    /// Each kind of rule can be removed either by its index in the list or by its instance.
    /// </summary>
    void RemoveConflict(int index);

    void RemoveConflict(IModConflict<IMod> conflict);

    void RemoveDependency(int index);

    void RemoveDependency(IModDependency<IMod> dependency);

    void RemoveMessage(int index);

    void RemoveMessage(IModMessage<IMod> message);
  }
}
