namespace GameLib
{
  /// <summary>
  /// Provides the properties and methods of a mod conflict.
  /// </summary>
  public interface IModConflict<T> : IModMatcher<T> where T : IMod
  {
    /// <summary>
    /// Gets or sets a value indicating whether this instance is obsolete.
    /// </summary>
    /// <value><c>true</c> if this instance is obsolete; otherwise, <c>false</c>.</value>
    bool Obsolete { get; set; }
  }
}
