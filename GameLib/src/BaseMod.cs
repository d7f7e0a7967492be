namespace GameLib
{
  /// <summary>
  /// Provides the base implementation of a mod.
  /// </summary>
  [System.Serializable]
  public class BaseMod : AbstractMod
  {
    /// <summary>
    /// Initializes an instance of the <see cref="BaseMod"/> class.
    /// </summary>
    public BaseMod() { }

    /// <summary>
    /// Initializes an instance of the <see cref="BaseMod"/> class.
    /// </summary>
    /// <param name="owner">The game instance associated with the instance.</param>
    public BaseMod(IGame owner)
    {
      // A null owner is accepted, leaving the mod without a game.
      this.Owner = owner;
    }

    /// <summary>
    /// Initializes an instance of the <see cref="BaseMod"/> class.
    /// </summary>
    /// <param name="owner">The game instance associated with the instance.</param>
    /// <param name="id">The id.</param>
    public BaseMod(IGame<IMod> owner, string id) : this(owner)
    {
      // Constructors chain, so each longer overload sets the owner and every earlier field first.
      this.Id = id;
    }

    /// <summary>
    /// Initializes an instance of the <see cref="BaseMod"/> class.
    /// </summary>
    /// <param name="owner">The game instance associated with the instance.</param>
    /// <param name="id">The id.</param>
    /// <param name="title">The title.</param>
    public BaseMod(IGame<IMod> owner, string id, string title) : this(owner, id)
    {
      this.Title = title;
    }

    public override ModState State
    {
      get
      {
        // State is computed on every read rather than stored.
        return this.GetState<BaseMod>();
      }
    }

    /// <summary>
    /// Initializes an instance of the <see cref="BaseMod"/> class.
    /// </summary>
    /// <param name="owner">The game instance associated with the instance.</param>
    /// <param name="id">The id.</param>
    /// <param name="title">The title.</param>
    /// <param name="file">The file.</param>
    public BaseMod(IGame<IMod> owner, string id, string title, string file) : this(owner, id, title)
    {
      // This sets the owner, id and title through the chain, then the file.
      this.File = file;
    }
  }
}
