using System;


using System.Drawing.Design;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;


namespace zenraVio.Property
{
  /// <summary>
  /// Clas to add new attribute containing the name of properties that have to be translated
  /// </summary>
  public class GalvatecNameToBeTranslatedAttribute : Attribute
  {
    /// <summary>
    /// Holds the raw text given to the constructor. Nothing here splits or translates it.
    /// </summary>
    public virtual String NameWithPipes
    {
      get;
      set;
    }

    public GalvatecNameToBeTranslatedAttribute(string strNameWithPipes)
    {
      NameWithPipes = strNameWithPipes;
    }
  }

  /// <summary>
  /// Class to translate a value
  /// </summary>
  public class galvatecPropertiesTranslater : ICustomTypeDescriptor
  {
    // My Custom properties
    private PropertyDescriptorCollection m_arProperties;

    /// <summary>
    /// return the class as MemberDescriptor
    /// </summary>
    /// <returns>class as MemberDescriptor</returns>
    public string GetClassName()
    {
      // True skips this object's own ICustomTypeDescriptor, so the call reads reflected metadata
      // instead of recursing into these methods.
      return TypeDescriptor.GetClassName(this, true );
    }

    /// <summary>
    /// return attributes
    /// </summary>
    /// <returns>AttributeCollection</returns>
    public AttributeCollection GetAttributes()
    {
      return TypeDescriptor.GetAttributes(this, true);
    }

    /// <summary>
    /// return the name of the ccomponent
    /// </summary>
    /// <returns>the name</returns>
    public string GetComponentName()
    {
      return TypeDescriptor.GetComponentName(this, true);
    }

    /// <summary>
    /// return the converter
    /// </summary>
    /// <returns>TypeConverter</returns>
    public TypeConverter GetConverter()
    {
      return TypeDescriptor.GetConverter(this, true );
    }

    /// <summary>
    /// return the default Event
    /// </summary>
    /// <returns>EventDescriptor</returns>
    public EventDescriptor GetDefaultEvent()
    {
      return TypeDescriptor.GetDefaultEvent(this, true );
    }

    /// <summary>
    /// return the defaulp property
    /// </summary>
    /// <returns>the property</returns>
    public PropertyDescriptor GetDefaultProperty()
    {
      return TypeDescriptor.GetDefaultProperty(this, true );
    }

    /// <summary>
    /// return editor
    /// </summary>
    /// <param name="editorBaseType">type</param>
    /// <returns>editor</returns>
    public object GetEditor(Type editorBaseType)
    {
      return TypeDescriptor.GetEditor(this, editorBaseType, true );
    }

    /// <summary>
    /// return events
    /// </summary>
    /// <param name="attributes">Attributes</param>
    /// <returns>EventDescriptorCollection</returns>
    public EventDescriptorCollection GetEvents(Attribute[] attributes)
    {
      return TypeDescriptor.GetEvents(this, attributes, true );
    }

    /// <summary>
    /// return events
    /// </summary>
    /// <returns>EventDescriptorCollection</returns>
    public EventDescriptorCollection GetEvents()
    {
      return TypeDescriptor.GetEvents(this, true);
    }

    /// <summary>
    /// return the collection of properties
    /// </summary>
    /// <param name="attributes">Attributes</param>
    /// <returns>PropertyDescriptorCollection</returns>
    public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      // The collection is built once and cached. The attributes passed on later calls are ignored,
      // and whichever overload runs first decides the contents.
      if ( m_arProperties == null )
      {
        // Get the collection of properties
        PropertyDescriptorCollection arProperties = TypeDescriptor.GetProperties(this, attributes, true);
        
        // Create a New collection and fill it
        m_arProperties = new PropertyDescriptorCollection(null);

        foreach (PropertyDescriptor propDesc in arProperties )
        {
          // Each descriptor is wrapped in galvatecPropertyDescriptor, so the grid only ever sees
          // the wrapped versions.
          m_arProperties.Add(new galvatecPropertyDescriptor(propDesc));
        }
      }

      return m_arProperties;
    }

    /// <summary>
    /// return the collection of properties
    /// </summary>
    /// <returns>PropertyDescriptorCollection</returns>
    public PropertyDescriptorCollection GetProperties()
    {
      // This overload shares the cache with the filtered one, so an earlier filtered call also
      // fixes what is returned here.
      if ( m_arProperties == null )
      {
        // Get the collection of properties
        PropertyDescriptorCollection arProperties = TypeDescriptor.GetProperties(this, true);

        // Create a New collection and fill it
        m_arProperties = new PropertyDescriptorCollection(null);

        foreach (PropertyDescriptor propDesc in arProperties )
        {
          m_arProperties.Add(new galvatecPropertyDescriptor(propDesc));
        }
      }

      return m_arProperties;
    }

    /// <summary>
    /// return the owner
    /// </summary>
    /// <param name="pd">Property</param>
    /// <returns>object</returns>
    public object GetPropertyOwner(PropertyDescriptor pd)
    {
      // Returning this makes the grid read and write values on this object.
      return this;
    }
  }
}
