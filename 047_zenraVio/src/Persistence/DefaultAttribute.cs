namespace zenraVio.Persistence
{

  using System;

  /// <summary>
  /// Clas to add new attribute containing the default value of variable
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  public class DefaultAttribute : Attribute
  {
    // Default values
    private double defaultI;
    /// <summary>
    /// Each constructor sets only its own fields and leaves the rest at 0 or null, so an unset
    /// default cannot be told apart from an explicit 0.
    /// </summary>
    private double defaultM;
    private double defaultDbl;
    /// <summary>
    /// No constructor assigns this. It stays 0 unless set by name where the attribute is applied.
    /// </summary>
    private double defaultInt;
    private string defaultStr;

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="defaultStr">string</param>
    public DefaultAttribute(string defaultStr)
    {
      this.defaultStr = defaultStr;
    }

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="defaultDbl">double</param>
    public DefaultAttribute(double defaultDbl)
    {
      this.defaultDbl = defaultDbl;
    }

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="defaultI">double inch</param>
    /// <param name="defaultM">double m</param>
    public DefaultAttribute(double defaultI, double defaultM)
    {
      // The first argument is the inch value and the second the metric one, the reverse order of
      // galvatecDefaultAttribute.
      this.defaultI = defaultI;
      this.defaultM = defaultM;
    }

    /// <summary>
    /// properties
    /// </summary>
    public double DefaultI 
    {
      get { return defaultI; }
      set { defaultI = value; }
    }

    public double DefaultM 
    {
      get { return defaultM; }
      set { defaultM = value; }
    }

    public double DefaultDbl 
    { 
      get { return defaultDbl; }
      set { defaultDbl = value; }
    }

    public double DefaultInt 
    {
      get { return defaultInt; }
      set { defaultInt = value; }
    }

    public string DefaultStr 
    {
      get { return defaultStr; }
      set { defaultStr = value; }
    }
  }
}
