namespace GameLib
{
  using System;

  /// <summary>
  /// Provides a ModMatcherEventHandler event argument.
  /// </summary>
  public class ModMatcherEventArgs : EventArgs
  {
    public ModMatcherEventArgs(IModMatcher<IMod> matcher)
    {
      this.Matcher = matcher;
      // ActionTaken is true only when an action is given. Otherwise HandlerAction keeps its
      // default value and does not reflect a choice.
      this.ActionTaken = false;
    }

    public ModMatcherEventArgs(IModMatcher<IMod> matcher, IMod matchingMod) : this(matcher)
    {
      this.MatchingMod = matchingMod;
      this.ActionTaken = false;
    }

    public ModMatcherEventArgs(IModMatcher<IMod> matcher, IMod matchingMod, ModMatcherHandlerAction action) : this(matcher, matchingMod)
    {
      this.HandlerAction = action;
      // This is the only constructor that marks an action as taken.
      this.ActionTaken = true;
    }

    /// <summary>
    /// Gets the matcher.
    /// </summary>
    /// <value>The matcher.</value>
    public IModMatcher<IMod> Matcher { get; private set; }

    /// <summary>
    /// Gets the matching mod.
    /// </summary>
    /// <value>The matching mod.</value>
    public IMod MatchingMod { get; private set; }

    /// <summary>
    /// Gets the handler action.
    /// </summary>
    /// <value>The handler action.</value>
    public ModMatcherHandlerAction HandlerAction { get; private set; }

    /// <summary>
    /// Gets a value indicating whether [action taken].
    /// </summary>
    /// <value><c>true</c> if [action taken]; otherwise, <c>false</c>.</value>
    public bool ActionTaken { get; private set; }
  }
}
