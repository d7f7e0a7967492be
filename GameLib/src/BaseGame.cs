namespace GameLib
{
  /// <summary>
  /// Provides the properties and methods of a game.
  /// </summary>
  [System.Serializable]
  public abstract class BaseGame : AbstractGame<BaseMod>
  {
    #region IGame Members

    /// <summary>
    /// Creates a new mod.
    /// </summary>
    /// <returns>A new instance of a mod.</returns>
    public override BaseMod CreateMod()
    {
      // Every mod created here is owned by this game instance.
      return new BaseMod(this);
    }
    #endregion
  }
}
