namespace GameLib
{
  /// <summary>
  /// Provides the properties and methods of a mod dependency.
  /// </summary>
  public interface IModDependency<T> : IModMatcher<T> where T : IMod
  {
  }
}
