namespace GameLib
{
  using System.Xml.Serialization;

  /// <summary>
  /// Holds a collection of matching mods.
  /// </summary>
  /// <typeparam name="T">The type of the IModMatcher.</typeparam>
  /// <typeparam name="U">The type of the IMod.</typeparam>
  public class AbstractModMatchCollection<T, U> : IModMatchCollection<T, U> where T : IModMatcher<U> where U : IMod
  {
    /// <summary>
    /// Gets or sets the mod matcher.
    /// </summary>
    /// <value>The mod matcher that finds the matching mods.</value>
    public IModMatcher<U> ModMatcher { get; protected set; }

    /// <summary>
    /// Gets the matches from the mod list by matching them using the mod matcher.
    /// </summary>
    /// <value>The matches.</value>
    public IModCollection<U> Matches
    {
      get
      {
        // The result collection is owned by the game of the matcher's owner mod when that game
        // holds mods of type U, else by none, so ModMatcher and its Owner must be set before this
        // is read. Each read runs the matcher again over ModList and builds a new collection.
        ModCollection<U> matches = new ModCollection<U>(ModMatcher.Owner.Owner as IGame<U>);

        // Output the matches using the enumerator.
        foreach (U mod in this.ModMatcher.Match(this.ModList))
        {
          matches.Add(mod);
        }

        return matches;
      }
    }

    /// <summary>
    /// Gets or sets a list of mods that are matched against.
    /// </summary>
    /// <value>The mod list.</value>
    public IModCollection<U> ModList { get; protected set; }
  }
}
