namespace zenraVio.Property
{
  using System;
  using System.ComponentModel;

  using System.Collections;
  

  /// <summary>
  /// Class to define properties orders in a wrapper
  /// </summary>
  public class PropertySorter : ExpandableObjectConverter
  {
    /// <summary>
    /// method for GetPropertiesSupported
    /// </summary>
    /// <param name="context">context</param>
    /// <returns>true if properties are supported</returns>
    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
      // Lets the grid expand the value and list its sub-properties.
      return true;
    }

    /// <summary>
    /// method Get Properties
    /// </summary>
    /// <param name="context">context</param>
    /// <param name="value">value</param>
    /// <param name="attributes">attributes</param>
    /// <returns>the properties sorted by their order</returns>
    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
      // Get the collection of properties
      PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);

      // Create an array list to store the PropertyDescriptors sorted by PropertyOrderAttribute
      ArrayList orderedProperties = new ArrayList();
      foreach (PropertyDescriptor pd in pdc)
      {
        // Get the PropertyOrderAttribute from the property descriptor's attributeS
        Attribute attr = pd.Attributes[typeof(PropertyOrderAttribute)];

        // A property without PropertyOrderAttribute gets order 0, so it sorts with properties
        // explicitly marked 0.
        if (attr != null)
        {
          // We have PropertyOrderAttribute, add a PropertyOrderPair to the ArrayList witht the order number and property name
          PropertyOrderAttribute poa = (PropertyOrderAttribute)attr;
          orderedProperties.Add(new PropertyOrderPair(pd.Name, poa.Order));
        }
        else
        {
          // There is no PropertyOrderAttribute, add a PropertyOrderPair to the ArrayList witht the 0 and property name
          orderedProperties.Add(new PropertyOrderPair(pd.Name, 0));
        }
      }

      // Sort the ArrayList using IComparabale we implemented on PropertyOrderPair
      orderedProperties.Sort();

      // Create an array list to store the sorted names, easier to create new PropertyDescriptorCollection
      var names = new ArrayList();
      foreach (PropertyOrderPair pop in orderedProperties)
      {
        // PropertyDescriptorCollection.Sort puts the listed names first, in list order. Every
        // property is listed here, so this fixes the complete order.
        names.Add(pop.Name);
      }

      // pass in the ordered list to PropertyDescriptorCollection's Sort method. This arranges the properties in the 
      // collection to be in the same order as the names in the list.
      return pdc.Sort((string[])names.ToArray(typeof(string)));
    }
  }

  /// <summary>
  /// Class to add new attribute containing order of properties in the wrapper
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class PropertyOrderAttribute : Attribute
  {
    // to store the order
    private readonly int m_order;

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="order">order</param>
    public PropertyOrderAttribute(int order)
    {
      // Any int is accepted, negatives included. The value 0 matches properties that carry no
      // attribute.
      m_order = order;
    }

    /// <summary>
    /// Returns the order
    /// </summary>
    public int Order
    {
      get
      {
        return m_order;
      }
    }
  }
}
