namespace GameLib
{
  using System;
  
  /// <summary>
  /// Provides a GameChanged event argument.
  /// </summary>
  public class GameChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Value stays null with this constructor. Use the two-argument one when the change carries
    /// data.
    /// </summary>
    public GameChangedEventArgs(GameChangeType changeType)
    {
      this.ChangeType = changeType;
    }

    public GameChangedEventArgs(GameChangeType changeType, object value)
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
    public GameChangeType ChangeType { get; private set; }
  }
}
