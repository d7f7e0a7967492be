namespace GameLib
{
  using System;

  /// <summary>
  /// Provides a ModChanged event argument.
  /// </summary>
  public class ModChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Value stays null with this constructor. Use the two-argument one when the change carries
    /// data.
    /// </summary>
    public ModChangedEventArgs(ModChangeType changeType)
    {
      this.ChangeType = changeType;
    }

    public ModChangedEventArgs(ModChangeType changeType, object value)
    {
      this.ChangeType = changeType;
      this.Value = value;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <value>The value that has changed.</value>
    public object Value { get; private set; }

    /// <summary>
    /// Gets the type of change.
    /// </summary>
    /// <value>The type of change.</value>
    public ModChangeType ChangeType { get; private set; }
  }
}
