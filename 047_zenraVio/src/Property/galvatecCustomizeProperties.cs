namespace zenraVio.Property
{
  using System;
  using System.Collections;
  using System.ComponentModel;

  /// <summary>
  /// Class to customize properties of objects displayed in propertiesgrid
  /// </summary>
  public class galvatecCustomizeProperties : ICustomTypeDescriptor
  {
    #region public methods

    public string GetClassName()
    {
      // Passing true bypasses this object's own ICustomTypeDescriptor, so TypeDescriptor reads
      // reflected metadata instead of calling back into these methods.
      return TypeDescriptor.GetClassName(this, true );
    }

    public AttributeCollection GetAttributes()
    {
      return TypeDescriptor.GetAttributes(this, true);
    }

    public string GetComponentName()
    {
      return TypeDescriptor.GetComponentName(this, true);
    }

    public TypeConverter GetConverter()
    {
      return TypeDescriptor.GetConverter(this, true );
    }

    public EventDescriptor GetDefaultEvent()
    {
      return TypeDescriptor.GetDefaultEvent(this, true );
    }

    public PropertyDescriptor GetDefaultProperty()
    {
      return TypeDescriptor.GetDefaultProperty(this, true );
    }

    public object GetEditor(Type editorBaseType)
    {
      return TypeDescriptor.GetEditor(this, editorBaseType, true );
    }

    public EventDescriptorCollection GetEvents(Attribute[] attributes)
    {
      return TypeDescriptor.GetEvents(this, attributes, true );
    }

    public EventDescriptorCollection GetEvents()
    {
      return TypeDescriptor.GetEvents(this, true);
    }

    /// <summary>
    /// The collection is rebuilt on every call, so flags changed through
    /// GetCustomPropertyAttributes or ShowReadOnlyProperties take effect on the next refresh.
    /// </summary>
    public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      m_arProperties = null;

      // True skips this class's descriptor implementation, which would otherwise recurse into this
      // method.
      PropertyDescriptorCollection arProperties = TypeDescriptor.GetProperties(this, attributes, true);
      // Create a New collection and fill it
      m_arProperties = new PropertyDescriptorCollection(null);

      foreach (PropertyDescriptor propDesc in arProperties )
      {
        CustomPropertyAttributes customPropertyAttributes = GetCustomPropertyAttributes(propDesc.Name);

        // We only show the Propertyes if needed: if m_ShowReadOnlyProperties is true, we have to show all properties
        if (m_ShowReadOnlyProperties == false && customPropertyAttributes.ReadOnlyAttributte == true)
        {
          // Read-only properties are dropped only when showing them is switched off. By default
          // every property is listed.
          continue;
        }

        m_arProperties.Add(new galvatecCustomizeProperty(propDesc, customPropertyAttributes));
      }

      return m_arProperties;
    }

    public PropertyDescriptorCollection GetProperties()
    {
      m_arProperties = null;

      PropertyDescriptorCollection arProperties = TypeDescriptor.GetProperties(this, true);
      // Create a New collection and fill it
      m_arProperties = new PropertyDescriptorCollection(null);

      foreach (PropertyDescriptor propDesc in arProperties )
      {
        CustomPropertyAttributes customPropertyAttributes = GetCustomPropertyAttributes(propDesc.Name);

        // We only show the Propertyes if needed: if m_ShowReadOnlyProperties is true, we have to show all properties
        if (m_ShowReadOnlyProperties == false && customPropertyAttributes.ReadOnlyAttributte == true)
        {
          continue;
        }

        m_arProperties.Add(new galvatecCustomizeProperty(propDesc, customPropertyAttributes));
      }

      return m_arProperties;
    }

    public CustomPropertyAttributes GetCustomPropertyAttributes(string strPropertyName)
    {
      // Entries are created lazily per property name and then kept, so settings made before the
      // grid first asks are reused.
      if (m_htCustomPropertiesAttributes.ContainsKey(strPropertyName))
      {
        return (CustomPropertyAttributes)m_htCustomPropertiesAttributes[strPropertyName];
      }
    
      // If current property doesn't exist in the hashtable, it has to be inserted
      CustomPropertyAttributes newPropertyAttr = new CustomPropertyAttributes(strPropertyName, strPropertyName, false);
      // The default entry uses the property name as display name and is editable and untranslated,
      // with empty category and description.
      m_htCustomPropertiesAttributes.Add(newPropertyAttr.Name , newPropertyAttr);

      return newPropertyAttr;
    }

    public object GetPropertyOwner(PropertyDescriptor pd)
    {
      // Returning this makes the grid get and set values on this object itself.
      return this;
    }

    public void ShowReadOnlyProperties(bool bShow)
    {
      m_ShowReadOnlyProperties = bShow;
    }
    #endregion // public methods

    #region private members

    // My Custom properties
    private PropertyDescriptorCollection m_arProperties;

    /// <summary>
    /// the collections of hashtables
    /// </summary>
    private Hashtable m_htCustomPropertiesAttributes = new Hashtable();
    /// <summary>
    /// True by default, so nothing is hidden until ShowReadOnlyProperties(false) is called.
    /// </summary>
    private bool m_ShowReadOnlyProperties = true;

    #endregion // private members
  }
}
