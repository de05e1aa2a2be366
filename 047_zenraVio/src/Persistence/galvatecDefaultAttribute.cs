namespace zenraVio.Persistence
{
  using System;

  /// <summary>
  /// Class to persist a default attribute of a variable
  /// </summary>
  [CreatedBy("Alex Sample", "01/06/06", Url = "http://www.vendor.example", Contact = "alex.sample@vendor.example")]
  [AttributeUsage(AttributeTargets.Field)]
  public class galvatecDefaultAttribute : Attribute
  {
    private double defaultMetric;
    private double defaultImperial;
    private object defaultValue;

    // Default value of one type (not double)
    public galvatecDefaultAttribute(object defaultValue)
    {
      // ExtractInfo.GetInfo stores a field with a non-null default as text. Passing null here
      // sends the field down the double path instead.
      this.defaultValue = defaultValue;
    }

    // Default double values in metric and imperial units
    public galvatecDefaultAttribute(double defaultMetric, double defaultImperial)
    {
      this.defaultMetric = defaultMetric;
      this.defaultImperial = defaultImperial;
      // GetInfo picks the double path because DefaultValue is null. The metric and imperial
      // numbers themselves are not read there.
      defaultValue = null;
    }

    /// <summary>
    /// Returns the default value in mm
    /// </summary>
    public double DefaultMetric
    {
      get { return defaultMetric; }
    }

    /// <summary>
    /// Returns the default value in inches
    /// </summary>
    public double DefaultImperial
    {
      get { return defaultImperial; }
    }

    /// <summary>
    /// Returns the value when non-double values are persistend
    /// </summary>
    public object DefaultValue
    {
      get { return defaultValue; }
    }
  }
}
