using System;
using System.Collections;
using zenraVio.DataBase;
using zenraVio.Persistence;
using System.Globalization;

namespace zenraVio.Applications
{
    /// <summary>
    /// Represents the module for a product. A product can have several modules,
    /// and each module can be made of several zip files.
    /// </summary>
    [Serializable]
    public class Module
    {
        #region Class Attributes

        /// <summary>
        /// Holds the module identifier.
        /// </summary>
        [NonSerialized()]
        private int m_iModuleId;

        /// <summary>
        /// Holds the list of parent modules.
        /// </summary>
        [NonSerialized()]
        private ArrayList m_arrParentModuleIds = new ArrayList();

        /// <summary>
        /// Holds the module name.
        /// </summary>
        [NonSerialized()]
        private string m_strName = "";

        /// <summary>
        /// Determines whether the module requires a company directory
        /// or it can work with the "global" company directory.
        /// </summary>
        [NonSerialized()]
        private bool m_bRequireCompanyDirectory = true;

        /// <summary>
        /// Holds the module description.
        /// </summary>
        [NonSerialized()]
        private string m_strModuleDescription = "";

        /// <summary>
        /// Holds the zip files associated to this module. 
        /// </summary>
        [NonSerialized()]
        private Hashtable m_htZipFiles = new Hashtable();

        #endregion Class Attributes

        #region Class Properties

        /// <summary>
        /// Gets or sets the module identifier.
        /// </summary>
        public int ModuleId
        {
            // Reads from the property bag, which holds the real value. The field only caches the
            // last read. Returns 0 when the property is absent or holds a reference type. A value
            // type other than int makes the unboxing cast throw.
            get
            {
                if (!Properties.ContainsProperty("Module Id"))
                {
                    return 0;
                }
                if (Properties["Module Id"].Value is ValueType)
                {
                    m_iModuleId = (int)Properties["Module Id"].Value;
                    return m_iModuleId;
                }
                return 0;
            }
            set
            {
                // The bag must already exist, which is why each constructor ends up running the
                // one that creates it before any property is set.
                m_iModuleId = value;
                Properties["Module Id"].Value = m_iModuleId;
            }
        }

        /// <summary>
        /// Gets or sets the list of parent modules.
        /// </summary>
        public ArrayList ParentModuleIds
        {
            get
            {
                // The setter only changes the field and never writes the bag. Once "Parent
                // Modules" holds an ArrayList, the getter returns that list instead of a value set
                // later.
                if (!Properties.ContainsProperty("Parent Modules"))
                {
                    return m_arrParentModuleIds;
                }

                if (!(Properties["Parent Modules"].Value is ArrayList))
                {
                    return m_arrParentModuleIds;
                }
                
                m_arrParentModuleIds = Properties["Parent Modules"].Value as ArrayList;
                return m_arrParentModuleIds;
            }
            set
            {
                m_arrParentModuleIds = value;
            }
        }

        /// <summary>
        /// Gets or sets the module name.
        /// </summary>
        public string Name
        {
            get
            {
                if (!Properties.ContainsProperty("Module Name"))
                {
                    return "";
                }
                // The "as" cast yields null when the stored value is not a string, so callers can
                // receive null here as well as "".
                m_strName = Properties["Module Name"].Value as string;
                return m_strName;
            }
            set
            {
                m_strName = value;
                Properties["Module Name"].Value = m_strName;
            }
        }

        /// <summary>
        /// Gets or sets whether this module requires a company directory.
        /// </summary>
        public bool RequireCompanyDirectory
        {
            get
            {
                // Defaults to true when the property is absent. A stored value that is not a bool
                // makes the cast throw.
                if (!Properties.ContainsProperty("Require Company Directory"))
                {
                    return true;
                }
                m_bRequireCompanyDirectory =
                    (bool)Properties["Require Company Directory"].Value;
                return m_bRequireCompanyDirectory;
            }
            set
            {
                m_bRequireCompanyDirectory = value;
                Properties["Require Company Directory"].Value = m_bRequireCompanyDirectory;
            }
        }

        /// <summary>
        /// Gets or sets the module description.
        /// </summary>
        public string ModuleDescription
        {
            get
            {
                if (!Properties.ContainsProperty("Module Description"))
                {
                    return "";
                }
                m_strModuleDescription = Properties["Module Description"].Value as string;
                return m_strModuleDescription;
            }
            set
            {
                m_strModuleDescription = value;
                Properties["Module Description"].Value = m_strModuleDescription;
            }
        }

        /// <summary>
        /// Gets or sets the zip files associated to the module.
        /// </summary>
        public Hashtable ZipFiles
        {
            get
            {
                if (!Properties.ContainsProperty("Zip Files"))
                {
                    return m_htZipFiles;
                }
                // Falls back to the cached field when the stored value is missing or is not a
                // Hashtable.
                if (!(Properties["Zip Files"].Value is Hashtable))
                {
                    return m_htZipFiles;
                }
                m_htZipFiles = Properties["Zip Files"].Value as Hashtable;
                return m_htZipFiles;
            }
            set
            {
                m_htZipFiles = value;
                Properties["Zip Files"].Value = m_htZipFiles;
            }
        }

        /// <summary>
        /// Checks whether the specified zip file is present in the 
        /// process module.
        /// </summary>
        /// <param name="strZipFile"></param>
        /// <returns></returns>
        public bool ContainsZipFile(string strZipFile)
        {
            if (ZipFiles == null)
                return false;
            // Names are compared case-insensitively with invariant upper-casing. The argument must
            // not be null.
            foreach (ZipFile zipFile in ZipFiles.Values)
            {
                if (zipFile.Name.ToUpper(CultureInfo.InvariantCulture) == strZipFile.ToUpper(CultureInfo.InvariantCulture))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Overrides the ToString method.
        /// </summary>
        /// <returns>Returns the name of the module.</returns>
        public override string ToString()
        {
            return m_strName;
        }

        /// <summary>
        /// Gets the object's properties.
        /// </summary>
        public PropertyBag Properties
        {
            get
            {
                return m_PropertyBag;
            }
        }

        #endregion Class Properties

        private PropertyBag m_PropertyBag;



        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="strName">Name of the module.</param>
        /// <param name="htZipFiles">Hashtable of zip files that make it up.</param>
        public Module(string strName, Hashtable htZipFiles)
        {
            // Created first, because the Name and ZipFiles setters below write straight into this
            // bag.
            m_PropertyBag = new PropertyBag(this);
            Name = strName;
            ZipFiles = htZipFiles;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="strName">Name of the module.</param>
        /// <param name="bRequireCompanyDirectory">Whether the module requires 
        /// a company directory to work.</param>
        /// <param name="htZipFiles">Hashtable of zip files that make it up.</param>
        public Module(string strName, bool bRequireCompanyDirectory,
            Hashtable htZipFiles) : this(strName,htZipFiles)
        {
            RequireCompanyDirectory = bRequireCompanyDirectory;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="iModuleId">Module id.</param>
        /// <param name="strName">Name of the module.</param>
        /// <param name="bRequireCompanyDirectory">Whether the module requires 
        /// a company directory to work.</param>
        /// <param name="strModuleDescription">Module description.</param>
        /// <param name="htZipFiles">Hashtable of zip files that make it up.</param>
        public Module(int iModuleId, string strName, 
            bool bRequireCompanyDirectory, 
            string strModuleDescription, Hashtable htZipFiles) :
            this(strName, bRequireCompanyDirectory,htZipFiles)
        {
            ModuleId = iModuleId;
            ModuleDescription = strModuleDescription;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="iModuleId">Module id.</param>
        /// <param name="strName">Name of the module.</param>
        /// <param name="bRequireCompanyDirectory">Whether the module requires 
        /// a company directory to work.</param>
        /// <param name="strModuleDescription">Module description.</param>
        /// <param name="arrParentModuleIds">The list of parentmodules ids to the module.</param>
        /// <param name="htZipFiles">Hashtable of zip files that make it up.</param>
        public Module(int iModuleId, string strName,
            bool bRequireCompanyDirectory,
            string strModuleDescription, ArrayList arrParentModuleIds, 
            Hashtable htZipFiles)  :
            this(iModuleId, strName, bRequireCompanyDirectory, strModuleDescription, htZipFiles)
        {
            ParentModuleIds = arrParentModuleIds;
        }
        
        #endregion

        #region Public Methods

        /// <summary>
        /// Makes a copy of the module.
        /// </summary>
        /// <returns>Returns a copy of the module.</returns>
        public Module Clone()
        {
            // Built from the properties, which read the bag where it holds the values, and the
            // ArrayList and Hashtable references are
            // passed as they are.
            return new Module(ModuleId, Name, 
                RequireCompanyDirectory, ModuleDescription,ParentModuleIds, ZipFiles);
        }
        #endregion


    }
}
