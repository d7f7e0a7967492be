namespace GameLib
{
  /// <summary>
  /// Holds a collection of matching mods.
  /// </summary>
  /// <typeparam name="T">The type of the IModMatcher.</typeparam>
  /// <typeparam name="U">The type of the IMod.</typeparam>
  public class ModMatchCollection<T, U> : AbstractModMatchCollection<T, U> where T : IModMatcher<U> where U : IMod
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ModMatchCollection&lt;T, U&gt;"/> class.
    /// </summary>
    /// <param name="modMatcher">The mod matcher.</param>
    /// <param name="modList">The mod list.</param>
    public ModMatchCollection(T modMatcher, IModCollection<U> modList)
    {
      // The matcher needs an Owner mod, because Matches builds its result collection from that
      // mod's game.
      this.ModMatcher = modMatcher;
      this.ModList = modList;
    }
  }
}
