namespace zenraVio.Property
{
  using System;
  using System.ComponentModel;
  using System.Data;

  /// <summary>
  /// Class to customize properties of objects displayed in propertiesgrid
  /// </summary>
  public class galvatecCustomizeProperty : PropertyDescriptor
  {
    #region private properties
    
    private PropertyDescriptor m_PropDesc; // Original property that is being decorated
    private CustomPropertyAttributes m_CustomPropertyAttributes;

    #endregion // private properties

    #region public methods

    /// <summary>
    /// Wraps an existing descriptor. Name, type, value access, reset and serialization come from
    /// the wrapped descriptor, while labels and read-only state come from propertyAttributes.
    /// galvatecCustomizeProperties passes the instance kept in its table, so later changes to it
    /// show up here.
    /// </summary>
    public galvatecCustomizeProperty(PropertyDescriptor propertyDescriptor, CustomPropertyAttributes propertyAttributes) : base(propertyDescriptor)
    {
      m_PropDesc = propertyDescriptor;
      m_CustomPropertyAttributes = propertyAttributes;
    }
        /// <summary>
        /// Determines if the property can reset its value
        /// </summary>
        /// <param name="component">The component in which is stored the property</param>
        /// <returns>True if the property can reset its value</returns>
        public override bool CanResetValue(object component)
    {
      return m_PropDesc.CanResetValue(component);
    }

    public override Type ComponentType
    {
      get { return m_PropDesc.ComponentType; }
    }

    public override string DisplayName
    {
      get
      {
        // Text is translated on every read and never cached, so a language change appears the next
        // time the grid asks.
        if (m_CustomPropertyAttributes.Translate)
          return Translator.TM(m_CustomPropertyAttributes.DisplayName);
        else
          return m_CustomPropertyAttributes.DisplayName;
      }
    }

    public override string Description
    {
      get 
      {
        if (m_CustomPropertyAttributes.Translate)
          return Translator.TM(m_CustomPropertyAttributes.Description);
        else
          return m_CustomPropertyAttributes.Description;
      }
    }

    public override string Category
    {
      get
      {
        if (m_CustomPropertyAttributes.Translate)
          return Translator.TM(m_CustomPropertyAttributes.Category);
        else
          return m_CustomPropertyAttributes.Category;
      }
    }

    public override object GetValue(object component)
    {
      // Also records the current value on the attributes object, so code holding that object can
      // see the last value the grid read.
      m_CustomPropertyAttributes.Value = m_PropDesc.GetValue(component);
      return m_PropDesc.GetValue(component);
    }

    public override bool IsReadOnly
    {
      // Read-only state comes only from the attributes. The wrapped descriptor's own IsReadOnly is
      // not consulted.
      get { return m_CustomPropertyAttributes.ReadOnlyAttributte; }
    }

    public override string Name
    {
      get { return m_PropDesc.Name; }
    }

    public override Type PropertyType
    {
      get { return m_PropDesc.PropertyType; }
    }

    /// <summary>
    /// Resets the values of the properties
    /// </summary>
    /// <param name="component">Component that contains the properties</param>
    public override void ResetValue(object component)
    {
      m_PropDesc.ResetValue(component);
    }

    /// <summary>
    /// Determines if the property has to be serialize
    /// </summary>
    /// <param name="component">Component that contains the property</param>
    /// <returns>True if the property has to be serialize</returns>
    public override bool ShouldSerializeValue(object component)
    {
      return m_PropDesc.ShouldSerializeValue(component);
    }

    /// <summary>
    /// Sets the value of the property in the object
    /// </summary>
    /// <param name="component">Component that contains the property</param>
    /// <param name="value">value of the property</param>
    public override void SetValue(object component, object value)
    {
      m_PropDesc.SetValue(component, value); 
    }

    #endregion // public methods
  }
}
