namespace GameLib
{
  using System;

  /// <summary>
  /// Defines the properties and methods of a game.
  /// </summary>
  public interface IGame : ICloneable
  {
    /// <summary>
    /// Occurs when [game changed].
    /// </summary>
    event EventHandler<GameChangedEventArgs> GameChanged;

    /// <summary>
    /// Gets the id.
    /// </summary>
    /// <value>The id.</value>
    string Id { get; }

    /// <summary>
    /// Gets the title.
    /// </summary>
    /// <value>The title.</value>
    string Title { get; }

    /// <summary>
    /// Gets the game dir.
    /// </summary>
    /// <value>The game dir.</value>
    string GameDir { get; }
    
    /// <summary>
    /// Gets the bin dir.
    /// </summary>
    /// <value>The bin dir.</value>
    string BinDir { get; }

    /// <summary>
    /// Gets the data dir.
    /// </summary>
    /// <value>The data dir.</value>
    string DataDir { get; }

    /// <summary>
    /// Gets the mod dir.
    /// </summary>
    /// <value>The mod dir.</value>
    string ModDir { get; }

    /// <summary>
    /// Gets the disabled mod dir.
    /// </summary>
    /// <value>The disabled mod dir.</value>
    string DisabledModDir { get; }

    /// <summary>
    /// Gets the exe.
    /// </summary>
    /// <value>The exe.</value>
    string Exe { get; }

    /// <summary>
    /// Gets the config file.
    /// </summary>
    /// <value>The config file.</value>
    string ConfigFile { get; }

    /// <summary>
    /// Determines whether the game is installed.
    /// </summary>
    /// <returns>True if the game is installed, otherwise false.</returns>
    bool IsInstalled();

    /// <summary>
    /// Enables the given mod.
    /// </summary>
    /// <param name="mod">The mod.</param>
    void EnableMod(IMod mod);

    /// <summary>
    /// Disables the given mod.
    /// </summary>
    /// <param name="mod">The mod.</param>
    void DisableMod(IMod mod);

    /// <summary>
    /// Determines whether the mod is active.
    /// </summary>
    /// <param name="mod">The mod.</param>
    /// <returns>
    /// 	<c>true</c> if the mod is active; otherwise, <c>false</c>.
    /// </returns>
    bool IsActive(IMod mod);

    /// <summary>
    /// Gets a list of the currently active mods.
    /// </summary>
    /// <returns>A list of active mods.</returns>
    IModCollection<T> GetActiveMods<T>() where T : IMod;

    /// <summary>
    /// Gets a list of the currently installed mods.
    /// </summary>
    /// <returns>A list of installed mods.</returns>
    IModCollection<T> GetInstalledMods<T>() where T : IMod;
  }

  /// <summary>
  /// Provides the statically typed properties and methods of a game.
  /// </summary>
  public interface IGame<T> : IGame where T : IMod
  {
    /// <summary>
    /// Gets a list of the installed mods.
    /// </summary>
    /// <value>A collection of installed mods.</value>
    IModCollection<T> InstalledMods { get; }

    /// <summary>
    /// Gets a list of the active mods.
    /// </summary>
    /// <value>A collection of active mods.</value>
    IModCollection<T> ActiveMods { get; }

    #region IGame members
    /// <summary>
    /// Enables the given mod.
    /// </summary>
    /// <param name="theMod">The mod.</param>
    void EnableMod(T theMod);

    /// <summary>
    /// Disables the given mod.
    /// </summary>
    /// <param name="theMod">The mod.</param>
    void DisableMod(T theMod);

    /// <summary>
    /// Creates a new mod.
    /// </summary>
    /// <returns>A new instance of a mod.</returns>
    T CreateMod();

    /// <summary>
    /// Determines whether the mod is active.
    /// </summary>
    /// <param name="theMod">The mod.</param>
    /// <returns>
    /// 	<c>true</c> if the mod is active; otherwise, <c>false</c>.
    /// </returns>
    bool IsActive(T theMod);

    /// <summary>
    /// Determines whether the mod is installed.
    /// </summary>
    /// <param name="theMod">The mod.</param>
    /// <returns>
    /// 	<c>true</c> if the mod is installed; otherwise, <c>false</c>.
    /// </returns>
    bool IsInstalled(T theMod);

    /// <summary>
    /// Sets the active mods.
    /// </summary>
    /// <param name="mods">The collection of mods.</param>
    void SetActiveMods(IModCollection<T> mods);

    /// <summary>
    /// Sets the installed mods.
    /// </summary>
    /// <param name="mods">The collection of mods.</param>
    void SetInstalledMods(IModCollection<T> mods);
    #endregion
  }
}
