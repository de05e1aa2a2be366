namespace zenraVio.Property
{
  /// <summary>
  /// Adds the values before and after the change, so handlers can compare or undo without keeping
  /// their own copy.
  /// </summary>
  public class GalvatecPropertyChangedEventArgs : System.ComponentModel.PropertyChangedEventArgs 
  {
    /// <summary>
    /// Private members
    /// </summary>
    private object m_objOldValue;
    private object m_objNewValue;
    
    /// <summary>
    /// Getters methods
    /// </summary>
    public object OldValue
    {
      get {return m_objOldValue;}
    }

    public object NewValue
    {
      get {return m_objNewValue;}
    }

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="strPropertyName">name of the poperty changed</param>
    /// <param name="objOldValue">old value</param>
    /// <param name="objNewValue">new value</param>
    public GalvatecPropertyChangedEventArgs(string strPropertyName, object objOldValue, object objNewValue) : base(strPropertyName)
    {
      // Both values are stored as given and either may be null.
      m_objOldValue = objOldValue;
      m_objNewValue = objNewValue;
    }
  }
}
