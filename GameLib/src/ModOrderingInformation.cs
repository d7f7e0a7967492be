namespace GameLib
{
  /// <summary>
  /// Provides the mod ordering information.
  /// </summary>
  public class ModOrderingInformation : AbstractModOrderingInformation
  {
    /// <summary>
    /// The pattern lists start empty and are filled through LoadBefore and LoadAfter.
    /// </summary>
    public ModOrderingInformation(string group, int index, int priority)
    {
      this.Group = group;
      this.Index = index;
      this.Priority = priority;
    }
  }
}
