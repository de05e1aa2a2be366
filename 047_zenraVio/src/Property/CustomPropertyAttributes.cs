namespace zenraVio.Property
{
  /// <summary>
  /// Class to customize properties of objects displayed in propertiesgrid
  /// </summary>
  public class CustomPropertyAttributes
  {
    private string m_strName = "";
    private string m_strDisplayName = "";
    private string category = "";
    private string description = "";

    private bool m_bReadOnly = false;
    /// <summary>
    /// Off by default. The three-argument constructor leaves it false, so labels are shown as
    /// given.
    /// </summary>
    private bool m_bTranslate = false;

    /// <summary>
    /// Holds the last value read through galvatecCustomizeProperty.GetValue. It stays null until
    /// the grid first reads the property.
    /// </summary>
    private object m_objValue = null;

    /// <summary>
    /// properties
    /// </summary>
    public string Name
    {
      // The name has no setter because it is the key of this entry in galvatecCustomizeProperties.
      get {return m_strName;}
    }

    public string DisplayName
    {
      get {return m_strDisplayName;}
      set {m_strDisplayName = value;}
    }

    /// <summary>
    /// property to translate.
    /// </summary>
    public string Category
    {
      get 
      {
        return description;
      }
      set
      {
        description = value;
      }
    }

    /// <summary>
    /// property to translate.
    /// </summary>
    public string Description
    {
      get 
      {
        return category;
      }
      set
      {
        category = value;
      }
    }

    public bool ReadOnlyAttributte
    {
      get {return m_bReadOnly;}
      set {m_bReadOnly = value;}
    }

    public bool Translate
    {
      get {return m_bTranslate;}
      set {m_bTranslate = value;}
    }

    public object Value
    {
      get {return m_objValue;}
      set {m_objValue = value;}
    }

    /// <summary>
    /// contructor
    /// </summary>
    /// <param name="strName">name</param>
    /// <param name="strDisplayName">display name</param>
    /// <param name="bReadOnly">readonly value (true) or not</param>
    public CustomPropertyAttributes(string strName, string strDisplayName, bool bReadOnly)
    {
      // Category and description stay empty until set.
      m_strName = strName;
      m_strDisplayName = strDisplayName;
      m_bReadOnly = bReadOnly;
    }

    /// <summary>
    /// contructor to specify translation
    /// </summary>
    /// <param name="strName">name</param>
    /// <param name="strDisplayName">display name</param>
    /// <param name="bReadOnly">readonly value (true) or not</param>
    /// <param name="bTranslate">translation (true) or not</param>
    public CustomPropertyAttributes(string strName, string strDisplayName, bool bReadOnly, bool bTranslate)
    {
      m_strName = strName;
      m_strDisplayName = strDisplayName;
      m_bReadOnly = bReadOnly;
      m_bTranslate = bTranslate;
    }
  }
}
