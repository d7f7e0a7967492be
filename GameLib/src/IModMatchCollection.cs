namespace GameLib
{
  /// <summary>
  /// The non-generic base of IModMatchCollection&lt;T, U&gt;.
  /// </summary>
  public interface IModMatchCollection
  {
  }

  /// <summary>
  /// Defines the IModMatchCollection interface.
  /// </summary>
  /// <typeparam name="T">The type of the IModMatcher.</typeparam>
  /// <typeparam name="U">The type of the IMod.</typeparam>
  public interface IModMatchCollection<T, U> : IModMatchCollection where T : IModMatcher<U> where U : IMod
  {
    /// <summary>
    /// Gets the matches from the mod list by matching them using the mod matcher.
    /// </summary>
    IModCollection<U> Matches { get; }

    /// <summary>
    /// Gets the mod matcher.
    /// </summary>
    /// <value>The mod matcher.</value>
    IModMatcher<U> ModMatcher { get; }

    /// <summary>
    /// Gets a list of mods that are matched against.
    /// </summary>
    /// <value>The mod list.</value>
    IModCollection<U> ModList { get; }
  }
}
