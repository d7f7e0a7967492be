namespace GameLib
{
  using System;

  /// <summary>
  /// Defines the methods to called when a mod has matched.
  /// </summary>
  public interface IModMatcherHandler
  {
    /// <summary>
    /// Occurs when [mod match handled].
    /// </summary>
    event EventHandler<ModMatcherEventArgs> ModMatchHandled;

    /// <summary>
    /// Occurs when [mod match unhandled].
    /// </summary>
    event EventHandler<ModMatcherEventArgs> ModMatchUnhandled;

    /// <summary>
    /// Handles the mod.
    /// </summary>
    /// <param name="matcher">The mod matcher.</param>
    /// <param name="conflictingMod">The conflicting mod.</param>
    /// <returns>True if the mod was handled, false otherwise.</returns>
    bool Handle(IModMatcher<IMod> matcher, IMod conflictingMod);
  }
}
