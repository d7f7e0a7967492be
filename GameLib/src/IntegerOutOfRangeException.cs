namespace GameLib
{
  using System;
  using System.Security.Permissions;

  /// <summary>
  /// Thrown when working with integers.
  /// </summary>
  [Serializable]
  public class IntegerOutOfRangeException : Exception
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerOutOfRangeException"/> class.
    /// </summary>
    public IntegerOutOfRangeException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerOutOfRangeException"/> class.
    /// </summary>
    /// <param name="message">A message explaining the exception.</param>
    public IntegerOutOfRangeException(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerOutOfRangeException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="innerException">The inner exception.</param>
    public IntegerOutOfRangeException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerOutOfRangeException"/> class.
    /// </summary>
    /// <param name="value">The value that is out of range.</param>
    public IntegerOutOfRangeException(int value)
      : base("Given integer (" + value + ") out of allowed range") 
    {
      // Minimum and Maximum stay 0 here, so they carry no range with this constructor.
      this.Value = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerOutOfRangeException"/> class.
    /// </summary>
    /// <param name="value">The value that is out of range.</param>
    /// <param name="minimum">The minimum allowed value.</param>
    /// <param name="maximum">The maximum allowed value.</param>
    public IntegerOutOfRangeException(int value, int minimum, int maximum)
      : base("Given integer (" + value + ") out of allowed range (" + minimum + " to " + maximum + ")")
    {
      // For example, value 7 with minimum -1 and maximum 5 gives the message "Given integer (7)
      // out of allowed range (-1 to 5)".
      this.Value = value;
      this.Minimum = minimum;
      this.Maximum = maximum;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerOutOfRangeException"/> class.
    /// </summary>
    /// <param name="info">The data necessary to serialize or deserialize an object. This parameter is required.</param>
    /// <param name="context">Describes the source and destination of the serialized stream specified by info. This parameter is required.</param>
    protected IntegerOutOfRangeException(System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
      this.Value = info.GetInt32("Value");
      this.Minimum = info.GetInt32("Minimum");
      this.Maximum = info.GetInt32("Maximum");
    }
    #endregion

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <value>The value.</value>
    public int Value { get; protected set; }

    /// <summary>
    /// Gets the minimum.
    /// </summary>
    /// <value>The minimum.</value>
    public int Minimum { get; protected set; }

    /// <summary>
    /// Gets the maximum.
    /// </summary>
    /// <value>The maximum.</value>
    public int Maximum { get; protected set; }

    /// <summary>
    /// The link demand requires callers to hold serialization-formatter permission.
    /// </summary>
    [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("Value", this.Value);
      info.AddValue("Minimum", this.Minimum);
      info.AddValue("Maximum", this.Maximum);
    }
  }
}
