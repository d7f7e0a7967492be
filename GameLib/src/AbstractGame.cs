/*
 * Abstract base for a game whose mods of type T live in two collections, active and installed,
 * each created on first use with this game as owner. Subclasses supply mod creation, import and
 * export of both lists, enabling, disabling and install detection. Each path setter stores the new
 * value and then raises GameChanged with its own change type and the previous value. Handlers
 * therefore read the new value from the game and the old one from the event. The non-generic IMod
 * overloads cast to T and forward to the generic ones.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace GameLib {
  [Serializable]
  public abstract class AbstractGame<T> : IGame<T>, IGame, ICloneable  where T : IMod
  {

    public abstract T CreateMod();
    public abstract void ExportActiveMods();
    public abstract void ExportInstalledMods();
    public abstract void ImportActiveMods();
    public abstract void ImportInstalledMods();
    public abstract void EnableMod(T theMod);
    public abstract void DisableMod(T theMod);
    public abstract bool IsInstalled();
    /// <summary>
    /// The field: target puts NonSerialized on the compiler-generated delegate field behind the
    /// event, so BinaryFormatter skips subscribers when Clone serializes the game.
    /// </summary>
    [field: NonSerialized]
    public event EventHandler<GameChangedEventArgs> GameChanged;

    /// <summary>
    /// A null field is filled on first read, so ActiveMods never returns null to callers such as
    /// IsActive or SetActiveMods.
    /// </summary>
    public virtual IModCollection<T> ActiveMods {
      get {
        if (activeMods == null) 
          activeMods = new ModCollection<T>(this);
        return activeMods;
      }
    }
    public virtual IModCollection<T> InstalledMods {
      get {
        if (installedMods == null) 
          installedMods = new ModCollection<T>(this);
        return installedMods;
      }
    }
    public virtual string Id { get; set; }
    public virtual string Title { get; set; }
    public virtual string GameDir {
      get { return gameDir; }
      set {
        // The old value is captured before assignment so it can travel in the event. The event
        // fires even when the new value equals the old one, and every setter below follows the
        // same pattern.
        string old = gameDir;
        gameDir = value;
        OnGameChanged(new GameChangedEventArgs(GameChangeType.GameDirChanged, old));
      }
    }
    public virtual string BinDir {
      get { return binDir; }
      set {
        string old = binDir;
        binDir = value;
        OnGameChanged(new GameChangedEventArgs(GameChangeType.BinDirChanged, old));
      }
    }
    public virtual string DataDir {
      get { return dataDir; }
      set {
        string old = dataDir;
        dataDir = value;
        OnGameChanged(new GameChangedEventArgs(GameChangeType.DataDirChanged, old));
      }
    }
    public virtual string ModDir {
      get { return modDir; }
      set {
        string old = modDir;
        modDir = value;
        OnGameChanged(new GameChangedEventArgs(GameChangeType.ModDirChanged, old));
      }
    }
    public virtual string DisabledModDir {
      get { return disabledModDir; }
      set {
        string old = disabledModDir;
        disabledModDir = value;
        OnGameChanged(new GameChangedEventArgs(GameChangeType.DisabledModDirChanged, old));
      }
    }
    public virtual string Exe {
      get { return exe; }
      set {
        string old = exe;
        exe = value;
        OnGameChanged(new GameChangedEventArgs(GameChangeType.ExeChanged, old));
      }
    }
    public virtual string ConfigFile {
      get { return configFile; }
      set {
        string old = configFile;
        configFile = value;
        OnGameChanged(new GameChangedEventArgs(GameChangeType.ConfigFileChanged, old));
      }
    }

    /// <summary>
    /// Deep copy by binary round trip, so the concrete game and everything it references must be
    /// serializable, or Serialize throws. GameChanged handlers are not copied.
    /// </summary>
    public virtual object Clone() {
      BinaryFormatter binFormatter = new BinaryFormatter( );
      MemoryStream mStream = new MemoryStream( );
      binFormatter.Serialize(mStream, this);
      mStream.Flush();
      mStream.Position = 0;

      return binFormatter.Deserialize(mStream);
    }

    /// <summary>
    /// Copies the items out first with ToArray, before FromArray clears the list, so passing
    /// ActiveMods itself keeps its mods.
    /// </summary>
    public virtual void SetActiveMods(IModCollection<T> mods) {
      ActiveMods.FromArray(mods.ToArray());
      OnGameChanged(new GameChangedEventArgs(GameChangeType.ActiveModsReset));
    }
    /// <summary>
    /// Same order as SetActiveMods: the items are copied out before InstalledMods is cleared and
    /// refilled, then InstalledModsReset is raised.
    /// </summary>
    public virtual void SetInstalledMods(IModCollection<T> mods) {
      InstalledMods.FromArray(mods.ToArray());
      OnGameChanged(new GameChangedEventArgs(GameChangeType.InstalledModsReset));
    }

    /// <summary>
    /// The cast throws InvalidCastException when mod is an IMod of a type other than T, before
    /// EnableMod(T) is reached.
    /// </summary>
    public virtual void EnableMod(IMod mod) {
      EnableMod((T) mod);
    }
    public virtual void DisableMod(IMod mod) {
      DisableMod((T) mod);
    }
    /// <summary>
    /// The cast succeeds only if the runtime collection implements IModCollection&lt;U&gt;, for
    /// example when U is T. Otherwise it throws InvalidCastException.
    /// </summary>
    public IModCollection<U> GetActiveMods<U>() where U : IMod {
      return (IModCollection<U>)this.ActiveMods;
    }
    public IModCollection<U> GetInstalledMods<U>() where U : IMod {
      return (IModCollection<U>) this.InstalledMods;
    }
    public virtual bool IsActive(IMod theMod) {
      return IsActive((T) theMod);
    }
    /// <summary>
    /// ContainsMod matches Ids case-insensitively. IsInstalled below uses Contains, which goes
    /// through the mod's own Equals.
    /// </summary>
    public virtual bool IsActive(T theMod) {
      return ActiveMods.ContainsMod(theMod);
    }
    public virtual bool IsInstalled(T theMod) {
      return InstalledMods.Contains(theMod);
    }

    private IModCollection<T> activeMods;
    private IModCollection<T> installedMods;
    private string gameDir;
    private string binDir;
    private string dataDir;
    private string modDir;
    private string disabledModDir;
    private string exe;
    private string configFile;

    /// <summary>
    /// The event is null when nothing is subscribed, so it is checked before invoking.
    /// </summary>
    protected void OnGameChanged(GameChangedEventArgs eventArgs) {
      if (GameChanged != null)
        GameChanged(this, eventArgs);
    }
  }
}
