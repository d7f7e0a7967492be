namespace GameLib
{
  /// <summary>
  /// Provides the properties and methods of a mods collection.
  /// </summary>
  [System.Serializable]
  public class ModCollection<T> : AbstractModCollection<T> where T : IMod
  {
    /// <summary>
    /// Initializes an instance of the <see cref="ModCollection&lt;T&gt;"/> class.
    /// </summary>
    /// <param name="owner">The game instance associated with the instance.</param>
    public ModCollection(IGame<T> owner)
    {
      // The owner game is the one that new match and exclusion collections are built from.
      this.Owner = owner;
    }

    /// <summary>
    /// Leaves Owner unset; a subclass must assign it before the collection is used for matching.
    /// </summary>
    protected ModCollection()
    { }
  }
}
