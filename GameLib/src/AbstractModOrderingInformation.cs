namespace GameLib
{
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Xml.Serialization;

  /// <summary>
  /// Base class for the mod ordering information.
  /// </summary>
  public abstract class AbstractModOrderingInformation : IModOrderingInformation
  {
    #region Instance Fields
    /// <summary>
    /// Both pattern lists are created with the instance and exposed only through getters, so they
    /// are never null and callers fill them in place.
    /// </summary>
    private IList<string> loadBefore = new Collection<string>();

    /// <summary>
    /// Index, Group and Priority can be set only by subclasses, but these lists stay writable
    /// through IList.
    /// </summary>
    private IList<string> loadAfter = new Collection<string>();
    #endregion

    #region IModOrderingInformation Members

    /// <summary>
    /// Gets the index.
    /// </summary>
    /// <value>
    /// The index in the mod list.
    /// </value>
    public int Index { get; protected set; }

    /// <summary>
    /// Gets the group.
    /// </summary>
    /// <value>
    /// The group this mod belongs to.
    /// </value>
    public string Group { get; protected set; }

    /// <summary>
    /// Gets the priority.
    /// </summary>
    /// <value>
    /// Relative priority within its group.
    /// </value>
    public int Priority { get; protected set; }

    /// <summary>
    /// Gets the load before patterns.
    /// </summary>
    /// <value>
    /// The patterns to load before.
    /// </value>
    public IList<string> LoadBefore { get { return this.loadBefore; } }

    /// <summary>
    /// Gets the load after patterns.
    /// </summary>
    /// <value>
    /// The patterns to load after.
    /// </value>
    public IList<string> LoadAfter { get { return this.loadAfter; } }
    #endregion
  }
}
