using System;
using System.Collections;
using System.Linq;
using System.Windows;

using zenraVio;
using zenraVio.Controls;
using zenraVio.Shortcuts;
using zenraVio.Persistence;



namespace zenraVio.Applications
{
	/// <summary>
	/// Product Class.
	/// </summary>
	[Serializable()]
	public class Product
	{

        //--------------------
		// Attributes
		[NonSerialized()]
		private int m_iProductId = 0;
		[NonSerialized()]
		private string m_strName = "";
		[NonSerialized()]
		private string m_strDisplayName = "";
		[NonSerialized()]
		private bool m_bRestricted = false;
		[NonSerialized()]
		private string m_strDescription = "";
		[NonSerialized()]
		private bool m_bReleased = false;
		[NonSerialized()]
		private bool m_bSupport64Bits = false;
		[NonSerialized()]
		private bool m_bNeedsAdminRights = false;
		[NonSerialized()]
		private DateTime m_dtCreationDate = Convert.ToDateTime(null);
		[NonSerialized()]
		private bool m_bIsOld = false;
		[NonSerialized()]
		private bool m_bPreferLightSetup = false;
		[NonSerialized()]
		private bool m_bIncludeCompanyDirectory = false;
		[NonSerialized()]
		private bool m_bHasNewArxDirectoryNameFormat = false;
		[NonSerialized()]
		private bool m_bRequiresPassword = true;
		[NonSerialized()]
		private bool m_bUsesBundle = false;
		[NonSerialized()]
		private Hashtable m_htModules = new Hashtable();
        /// <summary>
        /// Only the property bag is serialized. Every setting lives in it under a fixed key, and
        /// the fields above are caches that each getter refreshes from the bag.
        /// </summary>
        private PropertyBag m_PropertyBag = null;

        //--------------------
		// Properties

		/// <summary>
		/// Property Product Id.
		/// </summary>
		public int ProductId
		{
			get 
            {
                // A missing key reads as 0. Any value-type entry is unboxed as int.
                if (!Properties.ContainsProperty("Product Id"))
                {
                    return 0;
                }
                else
                {
                    if (Properties["Product Id"].Value is ValueType)
                    {
                        m_iProductId = (int) Properties["Product Id"].Value;
                        return m_iProductId;
                    }
                    else
                    {
                        return 0;
                    }
                }                				
			}
		}



        /// <summary>
        /// Property set for the Product Id.
        /// </summary>
        protected int SetProductId
        {
            // Write-only and protected, so outside code can read the id through ProductId but
            // cannot change it.
            set
            {
                m_iProductId = value; 
                this.Properties["Product Id"].Value = m_iProductId;
            }
        }

		/// <summary>
		/// Property Name.
		/// </summary>
		public string Name
		{
			get 
            {
                if (!Properties.ContainsProperty("Product Name"))
                {
                    return "";
                }
                else
                {
                    // The 'as String' cast gives null when the stored value is not a string.
                    m_strName = Properties["Product Name"].Value as String;
                    return m_strName;
                }							
			}
			set
            {
                m_strName = value;
                this.Properties["Product Name"].Value = m_strName;
			}
		}

		/// <summary>
		/// Property DisplayName.
		/// </summary>
		public string DisplayName
		{
			get 
            {
                // A missing display name falls back to Name.
                if (!Properties.ContainsProperty("Product DisplayName"))
                {
                    return Name;
                }
                else
                {
                    m_strDisplayName = Properties["Product DisplayName"].Value as String;
                    return m_strDisplayName;
                }    			
			}
			set
            {
                m_strDisplayName = value;
                this.Properties["Product DisplayName"].Value = m_strDisplayName;
			}
		}

		/// <summary>
		/// Property Name and DisplayName.
		/// </summary>
		public string NameAndDisplayName
		{
			get
			{
                string strNameAndDisplayName = this.Name;

                // Because DisplayName falls back to Name, a product named ABC with no display name
                // gives "ABC - ABC".
                if (this.DisplayName.Trim().Length > 0)
                {
                    strNameAndDisplayName = strNameAndDisplayName + " - " + this.DisplayName;
                }               

                return strNameAndDisplayName;
			}
	
		}


		/// <summary>
		/// Property Restricted.
		/// </summary>
		public bool Restricted
		{
			get 
            {
                if (!Properties.ContainsProperty("Product Restricted"))
                {
                    return false;
                }
                else
                {
                    if (Properties["Product Restricted"].Value is bool)
                    {
                        m_bRestricted = (bool)Properties["Product Restricted"].Value;
                        return m_bRestricted;
                    }
                    else
                    {
                        return false;
                    }
                }                						
			}
			set
            {
                m_bRestricted = value;
                this.Properties["Product Restricted"].Value = m_bRestricted; 
			}
		}

		/// <summary>
		/// Property Description.
		/// </summary>
		public string Description
		{
			get 
            {
                if (!Properties.ContainsProperty("Product Description"))
                {
                    return "";
                }
                else
                {
                    m_strDescription = Properties["Product Description"].Value as String;
                    return m_strDescription;
                }						
			}
			set
            {
                m_strDescription = value;
                this.Properties["Product Description"].Value = m_strDescription;
			}
		}


		/// <summary>
		/// Property Released.
		/// </summary>
		public bool Released
		{
			get 
            {
                if (!Properties.ContainsProperty("Product Released"))
                {
                    return false;
                }
                else
                {
                    if (Properties["Product Released"].Value is bool)
                    {
                        m_bReleased = (bool)Properties["Product Released"].Value;
                        return m_bReleased;
                    }
                    else
                    {
                        return false;
                    }
                }                						
			}
			set
			{
                m_bReleased = value;
                this.Properties["Product Released"].Value = m_bReleased;
			}
		}


		/// <summary>
		/// Property Support 64 Bits.
		/// </summary>
		public bool Support64Bits
		{
			get 
            {
                if (!Properties.ContainsProperty("Product Support 64 Bits"))
                {
                    return false;
                }
                else
                {
                    if (Properties["Product Support 64 Bits"].Value is bool)
                    {
                        m_bSupport64Bits = (bool)Properties["Product Support 64 Bits"].Value;
                        return m_bSupport64Bits;
                    }
                    else
                    {
                        return false;
                    }
                }									
			}
			set
            {
                m_bSupport64Bits = value;
                this.Properties["Product Support 64 Bits"].Value = m_bSupport64Bits;
			}
		}

		/// <summary>
		/// Property NeedsAdminRights.
		/// </summary>
		public bool NeedsAdminRights
		{
			get 
            {
                // Unlike the other flags, a missing key reads as true. A stored value that is not
                // a bool still reads as false.
                if (!Properties.ContainsProperty("Product Needs Admin Rights"))
                {
                    return true;
                }
                else
                {
                    if (Properties["Product Needs Admin Rights"].Value is bool)
                    {
                        m_bNeedsAdminRights = (bool)Properties["Product Needs Admin Rights"].Value;
                        return m_bNeedsAdminRights;
                    }
                    else
                    {
                        return false;
                    }
                }									
			}
			set
            {
                m_bNeedsAdminRights = value;
                this.Properties["Product Needs Admin Rights"].Value = m_bNeedsAdminRights;
			}
		}

		/// <summary>
		/// Property CreationDate.
		/// </summary>
		public DateTime CreationDate
		{
			get 
            {
                // A missing key or a value that is not a DateTime reads as DateTime.MinValue.
                if (!Properties.ContainsProperty("Product Creation Date"))
                {
                    return Convert.ToDateTime(null);
                }
                else
                {
                    if (Properties["Product Creation Date"].Value is DateTime)
                    {
                        m_dtCreationDate = (DateTime)Properties["Product Creation Date"].Value;
                        return m_dtCreationDate;
                    }
                    else
                    {
                        return Convert.ToDateTime(null);
                    }
                }									
			}
			set
            {
                m_dtCreationDate = value;
                this.Properties["Product Creation Date"].Value = m_dtCreationDate;
			}
		}


		/// <summary>
		/// Property IsOld.
		/// </summary>
		public bool IsOld
		{
			get 
            {
                if (!Properties.ContainsProperty("Product Is Old"))
                {
                    return false;
                }
                else
                {
                    if (Properties["Product Is Old"].Value is bool)
                    {
                        m_bIsOld = (bool)Properties["Product Is Old"].Value;
                        return m_bIsOld;
                    }
                    else
                    {
                        return false;
                    }
                }                									
			}
			set
            {
                m_bIsOld = value;
                this.Properties["Product Is Old"].Value = m_bIsOld; 
			}
		}

		/// <summary>
		/// Property PreferLightSetup.
		/// </summary>
		public bool PreferLightSetup
		{
			get 
            {
                if (!Properties.ContainsProperty("Prefer Light Setup"))
                {
                    return false;
                }
                else
                {
                    if (Properties["Prefer Light Setup"].Value is bool)
                    {
                        m_bPreferLightSetup = (bool)Properties["Prefer Light Setup"].Value;
                        return m_bPreferLightSetup;
                    }
                    else
                    {
                        return false;
                    }
                }			
			}
			set
            {
                m_bPreferLightSetup = value;
                this.Properties["Prefer Light Setup"].Value = m_bPreferLightSetup;
			}
		}

		/// <summary>
		/// Property IncludeCompanyDirectory.
		/// </summary>
		public bool IncludeCompanyDirectory
		{
			get
			{
                if (!Properties.ContainsProperty("Include Company Directory"))
                {
                    return false;
                }
                else
                {
                    if (Properties["Include Company Directory"].Value is bool)
                    {
                        m_bIncludeCompanyDirectory = (bool)Properties["Include Company Directory"].Value;
                        return m_bIncludeCompanyDirectory;
                    }
                    else
                    {
                        return false;
                    }
                }		
			}
			set
            {
                m_bIncludeCompanyDirectory = value;
                this.Properties["Include Company Directory"].Value = m_bIncludeCompanyDirectory;    
			}
		}


		/// <summary>
		/// Property HasNewArxDirectoryNameFormat.
		/// </summary>
		public bool HasNewArxDirectoryNameFormat
		{
			get
			{
                if (!Properties.ContainsProperty("Has New Arx Directory Name Format"))
                {
                    return false;
                }
                else
                {
                    if (Properties["Has New Arx Directory Name Format"].Value is bool)
                    {
                        m_bHasNewArxDirectoryNameFormat = (bool)Properties["Has New Arx Directory Name Format"].Value;
                        return m_bHasNewArxDirectoryNameFormat;
                    }
                    else
                    {
                        return false;
                    }
                }										
			}
			set
			{
                m_bHasNewArxDirectoryNameFormat = value;
                this.Properties["Has New Arx Directory Name Format"].Value = m_bHasNewArxDirectoryNameFormat;    
			}
		}

		/// <summary>
		/// Property RequiresPassword.
		/// </summary>
		public bool RequiresPassword
		{
			get
			{
                // A missing key reads as false. The field's true initializer has no effect on what
                // this getter returns.
                if (!Properties.ContainsProperty("Requires Password"))
                {
                    return false;
                }
                else
                {
                    if (Properties["Requires Password"].Value is bool)
                    {
                        m_bRequiresPassword = (bool)Properties["Requires Password"].Value;
                        return m_bRequiresPassword;
                    }
                    else
                    {
                        return false;
                    }
                }							
			}
			set
			{
                m_bRequiresPassword = value;
                this.Properties["Requires Password"].Value = m_bRequiresPassword;    
			}
		}

		/// <summary>
		/// Property UsesBundle.
		/// </summary>
		public bool UsesBundle
		{
			get
			{
                if (!Properties.ContainsProperty("Uses Bundle"))
                {
                    return false;
                }
                else
                {
                    if (Properties["Uses Bundle"].Value is bool)
                    {
                        m_bUsesBundle = (bool)Properties["Uses Bundle"].Value;
                        return m_bUsesBundle;
                    }
                    else
                    {
                        return false;
                    }
                }							
			}
			set
			{
                m_bUsesBundle = value;
                this.Properties["Uses Bundle"].Value = m_bUsesBundle;    
			}
		}


		/// <summary>
		/// Property Modules.
		/// </summary>
		public Hashtable Modules
		{
			get 
            {
                // A missing key replaces the cache with a new empty table on every read. Additions
                // to that returned table are not placed in the bag.
                if (!Properties.ContainsProperty("Product Modules"))
                {
                    m_htModules = new Hashtable();
                    return m_htModules;
                }
                else
                {
                    if (Properties["Product Modules"].Value is System.Collections.Hashtable)
                    {
                        m_htModules = Properties["Product Modules"].Value as System.Collections.Hashtable;
                        return m_htModules;
                    }
                    else
                    {
                        // A stored value that is not a Hashtable gives back the last cached table
                        // instead.
                        return m_htModules;
                    }
                }						
			}
		}

		/// <summary>
		/// Write-only companion of Modules. It also replaces the cache that
		/// IsZipFileAddedToAnyModule searches.
		/// </summary>
		public Hashtable SetModules
		{
			set
			{
                m_htModules = value;
                this.Properties["Product Modules"].Value = m_htModules;   
			}
		}

        /// <summary>
        /// Property Properties.
        /// </summary>
        public PropertyBag Properties
        {
            get
            {
                return m_PropertyBag;
            }
        }




		//--------------------
		// Constructors

		/// <summary>
		/// Product empty constructor.
		/// </summary>
		public Product() 
		{
            // The bag must exist before any setter runs, because every setter indexes Properties.
            // That is why each other constructor chains down to this one first.
            m_PropertyBag = new PropertyBag(this);
		}


		/// <summary>
		/// Product constructor.
		/// </summary>
		/// <param name="iProductId">Product identifier</param>
		/// <param name="strName">Product technical name</param>
		/// <param name="strDisplayName">Product display name</param>
		/// <param name="bRestricted">Product Is Restricted or not</param>
		/// <param name="strDescription">Product description</param>
		/// <param name="bReleased">Product is released or not</param>
		public Product(
				int iProductId,
				string strName,
				string strDisplayName,
				bool bRestricted,
				string strDescription,
				bool bReleased
				)
			: this()
		{

            // Each larger overload chains to the next smaller one and then sets only its extra
            // values. The overloads taking htModules also assign SetModules.
            this.SetProductId = iProductId;
            this.Name = strName;
            this.DisplayName = strDisplayName;
            this.Restricted = bRestricted;
            this.Description = strDescription;
            this.Released = bReleased;

		}


		/// <summary>
		/// Product constructor.
		/// </summary>
		/// <param name="iProductId">Product identifier</param>
		/// <param name="strName">Product technical name</param>
		/// <param name="strDisplayName">Product display name</param>
		/// <param name="bRestricted">Product Is Restricted or not</param>
		/// <param name="strDescription">Product description</param>
		/// <param name="bReleased">Product is released or not</param>
		/// <param name="htModules">Product modules</param>
		public Product(
				int iProductId,
				string strName,
				string strDisplayName,
				bool bRestricted,
				string strDescription,
				bool bReleased,
				Hashtable htModules)
			: this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased)
		{

            this.SetModules = htModules;

		}


        /// <summary>
        /// Product constructor.
        /// </summary>
        /// <param name="iProductId">Product identifier</param>
        /// <param name="strName">Product technical name</param>
        /// <param name="strDisplayName">Product display name</param>
        /// <param name="bRestricted">Product Is Restricted or not</param>
        /// <param name="strDescription">Product description</param>
        /// <param name="bReleased">Product is released or not</param>
        /// <param name="bSupport64Bits">Product support 64 bits or not</param>
        public Product(
				int iProductId,
				string strName,
				string strDisplayName,
				bool bRestricted,
				string strDescription,
				bool bReleased,
				bool bSupport64Bits)
			: this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased)
		{
            this.Support64Bits = bSupport64Bits; 			
		}


        /// <summary>
        /// Product constructor.
        /// </summary>
        /// <param name="iProductId">Product identifier</param>
        /// <param name="strName">Product technical name</param>
        /// <param name="strDisplayName">Product display name</param>
        /// <param name="bRestricted">Product Is Restricted or not</param>
        /// <param name="strDescription">Product description</param>
        /// <param name="bReleased">Product is released or not</param>
        /// <param name="bSupport64Bits">Product support 64 bits or not</param>
        /// <param name="htModules">Product modules</param>
        public Product(
				int iProductId,
				string strName,
				string strDisplayName,
				bool bRestricted,
				string strDescription,
				bool bReleased,
				bool bSupport64Bits,
				Hashtable htModules)
			: this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, htModules)
		{
            this.Support64Bits = bSupport64Bits; 			
		}


		/// <summary>
		/// Product constructor.
		/// </summary>
		/// <param name="iProductId">Product identifier</param>
		/// <param name="strName">Product technical name</param>
		/// <param name="strDisplayName">Product display name</param>
		/// <param name="bRestricted">Product Is Restricted or not</param>
		/// <param name="strDescription">Product description</param>
		/// <param name="bReleased">Product is released or not</param>
		/// <param name="bSupport64Bits">Product support 64 bits or not</param>
		/// <param name="bNeedsAdminRights">Product needs Administrator Rights or not</param>
		public Product(
				int iProductId,
				string strName,
				string strDisplayName,
				bool bRestricted,
				string strDescription,
				bool bReleased,
				bool bSupport64Bits,
				bool bNeedsAdminRights)
			: this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, bSupport64Bits)
		{
            this.NeedsAdminRights = bNeedsAdminRights; 			
		}


		/// <summary>
		/// Product constructor.
		/// </summary>
		/// <param name="iProductId">Product identifier</param>
		/// <param name="strName">Product technical name</param>
		/// <param name="strDisplayName">Product display name</param>
		/// <param name="bRestricted">Product Is Restricted or not</param>
		/// <param name="strDescription">Product description</param>
		/// <param name="bReleased">Product is released or not</param>
		/// <param name="bSupport64Bits">Product support 64 bits or not</param>
		/// <param name="bNeedsAdminRights">Product needs Administrator Rights or not</param>
		/// <param name="htModules">Product modules</param>
		public Product(
				int iProductId,
				string strName,
				string strDisplayName,
				bool bRestricted,
				string strDescription,
				bool bReleased,
				bool bSupport64Bits,
				bool bNeedsAdminRights,
				Hashtable htModules)
			: this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, bSupport64Bits, htModules)
		{
            this.NeedsAdminRights = bNeedsAdminRights;
		}


		/// <summary>
		/// Product constructor.
		/// </summary>
		/// <param name="iProductId">Product identifier</param>
		/// <param name="strName">Product technical name</param>
		/// <param name="strDisplayName">Product display name</param>
		/// <param name="bRestricted">Product Is Restricted or not</param>
		/// <param name="strDescription">Product description</param>
		/// <param name="bReleased">Product is released or not</param>
		/// <param name="bSupport64Bits">Product support 64 bits or not</param>
		/// <param name="bNeedsAdminRights">Product needs Administrator Rights or not</param>
		/// <param name="dtCreationDate">Product Creation Date</param>
		/// <param name="bIsOld">Product is old or not</param>
		public Product(
				int iProductId,
				string strName,
				string strDisplayName,
				bool bRestricted,
				string strDescription,
				bool bReleased,
				bool bSupport64Bits,
				bool bNeedsAdminRights,
				DateTime dtCreationDate,
				bool bIsOld)
			: this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, bSupport64Bits, bNeedsAdminRights)
		{
            this.CreationDate = dtCreationDate;
            this.IsOld = bIsOld;
		}

		/// <summary>
		/// Product constructor.
		/// </summary>
		/// <param name="iProductId">Product identifier</param>
		/// <param name="strName">Product technical name</param>
		/// <param name="strDisplayName">Product display name</param>
		/// <param name="bRestricted">Product Is Restricted or not</param>
		/// <param name="strDescription">Product description</param>
		/// <param name="bReleased">Product is released or not</param>
		/// <param name="bSupport64Bits">Product support 64 bits or not</param>
		/// <param name="bNeedsAdminRights">Product needs Administrator Rights or not</param>
		/// <param name="dtCreationDate">Product Creation Date</param>
		/// <param name="bIsOld">Product is old or not</param>
		/// <param name="htModules">Product modules</param>
		public Product(
				int iProductId,
				string strName,
				string strDisplayName,
				bool bRestricted,
				string strDescription,
				bool bReleased,
				bool bSupport64Bits,
				bool bNeedsAdminRights,
				DateTime dtCreationDate,
				bool bIsOld,
				Hashtable htModules)
			: this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, bSupport64Bits, bNeedsAdminRights, htModules)
		{
            this.CreationDate = dtCreationDate;
            this.IsOld = bIsOld;
		}


		/// <summary>
		/// Product constructor.
		/// </summary>
		/// <param name="iProductId">Product identifier</param>
		/// <param name="strName">Product technical name</param>
		/// <param name="strDisplayName">Product display name</param>
		/// <param name="bRestricted">Product Is Restricted or not</param>
		/// <param name="strDescription">Product description</param>
		/// <param name="bReleased">Product is released or not</param>
		/// <param name="bSupport64Bits">Product support 64 bits or not</param>
		/// <param name="bNeedsAdminRights">Product needs Administrator Rights or not</param>
		/// <param name="dtCreationDate">Product Creation Date</param>
		/// <param name="bIsOld">Product is old or not</param>
		/// <param name="bPreferLightSetup">Prefer Light Setup</param>
		/// <param name="bIncludeCompanyDirectory">Include Company Directory</param>
		/// <param name="bHasNewArxDirectoryNameFormat">Has New Arx Directory Name Format</param>
		public Product(
				int iProductId,
				string strName,
				string strDisplayName,
				bool bRestricted,
				string strDescription,
				bool bReleased,
				bool bSupport64Bits,
				bool bNeedsAdminRights,
				DateTime dtCreationDate,
				bool bIsOld,
				bool bPreferLightSetup,
				bool bIncludeCompanyDirectory,
				bool bHasNewArxDirectoryNameFormat)
			: this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, bSupport64Bits, bNeedsAdminRights, dtCreationDate, bIsOld)
		{
            this.PreferLightSetup = bPreferLightSetup;
            this.IncludeCompanyDirectory = bIncludeCompanyDirectory;
            this.HasNewArxDirectoryNameFormat = bHasNewArxDirectoryNameFormat;
		}


		/// <summary>
		/// Product constructor.
		/// </summary>
		/// <param name="iProductId">Product identifier</param>
		/// <param name="strName">Product technical name</param>
		/// <param name="strDisplayName">Product display name</param>
		/// <param name="bRestricted">Product Is Restricted or not</param>
		/// <param name="strDescription">Product description</param>
		/// <param name="bReleased">Product is released or not</param>
		/// <param name="bSupport64Bits">Product support 64 bits or not</param>
		/// <param name="bNeedsAdminRights">Product needs Administrator Rights or not</param>
		/// <param name="dtCreationDate">Product Creation Date</param>
		/// <param name="bIsOld">Product is old or not</param>
		/// <param name="bPreferLightSetup">Prefer Light Setup</param>
		/// <param name="bIncludeCompanyDirectory">Include Company Directory</param>
		/// <param name="bHasNewArxDirectoryNameFormat">Has New Arx Directory Name Format</param>
		/// <param name="htModules">Product modules</param>
		public Product(
				int iProductId,
				string strName,
				string strDisplayName,
				bool bRestricted,
				string strDescription,
				bool bReleased,
				bool bSupport64Bits,
				bool bNeedsAdminRights,
				DateTime dtCreationDate,
				bool bIsOld,
				bool bPreferLightSetup,
				bool bIncludeCompanyDirectory,
				bool bHasNewArxDirectoryNameFormat,
				Hashtable htModules)
			: this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, bSupport64Bits, bNeedsAdminRights, dtCreationDate, bIsOld, htModules)
		{
            this.PreferLightSetup = bPreferLightSetup;
            this.IncludeCompanyDirectory = bIncludeCompanyDirectory;
            this.HasNewArxDirectoryNameFormat = bHasNewArxDirectoryNameFormat;
		}

		/// <summary>
		/// Product constructor.
		/// </summary>
		/// <param name="iProductId">Product identifier</param>
		/// <param name="strName">Product technical name</param>
		/// <param name="strDisplayName">Product display name</param>
		/// <param name="bRestricted">Product Is Restricted or not</param>
		/// <param name="strDescription">Product description</param>
		/// <param name="bReleased">Product is released or not</param>
		/// <param name="bSupport64Bits">Product support 64 bits or not</param>
		/// <param name="bNeedsAdminRights">Product needs Administrator Rights or not</param>
		/// <param name="dtCreationDate">Product Creation Date</param>
		/// <param name="bIsOld">Product is old or not</param>
		/// <param name="bPreferLightSetup">Prefer Light Setup</param>
		/// <param name="bIncludeCompanyDirectory">Include Company Directory</param>
		/// <param name="bHasNewArxDirectoryNameFormat">Has New Arx Directory Name Format</param>
		/// <param name="bRequiresPassword">Requires Password</param>
		public Product(
				int iProductId,
				string strName,
				string strDisplayName,
				bool bRestricted,
				string strDescription,
				bool bReleased,
				bool bSupport64Bits,
				bool bNeedsAdminRights,
				DateTime dtCreationDate,
				bool bIsOld,
				bool bPreferLightSetup,
				bool bIncludeCompanyDirectory,
				bool bHasNewArxDirectoryNameFormat,
				bool bRequiresPassword)
			: this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, bSupport64Bits, bNeedsAdminRights, dtCreationDate, bIsOld, bPreferLightSetup, bIncludeCompanyDirectory, bHasNewArxDirectoryNameFormat)
		{
            this.RequiresPassword = bRequiresPassword;
		}


		/// <summary>
		/// Product constructor.
		/// </summary>
		/// <param name="iProductId">Product identifier</param>
		/// <param name="strName">Product technical name</param>
		/// <param name="strDisplayName">Product display name</param>
		/// <param name="bRestricted">Product Is Restricted or not</param>
		/// <param name="strDescription">Product description</param>
		/// <param name="bReleased">Product is released or not</param>
		/// <param name="bSupport64Bits">Product support 64 bits or not</param>
		/// <param name="bNeedsAdminRights">Product needs Administrator Rights or not</param>
		/// <param name="dtCreationDate">Product Creation Date</param>
		/// <param name="bIsOld">Product is old or not</param>
		/// <param name="bPreferLightSetup">Prefer Light Setup</param>
		/// <param name="bIncludeCompanyDirectory">Include Company Directory</param>
		/// <param name="bHasNewArxDirectoryNameFormat">Has New Arx Directory Name Format</param>
		/// <param name="bRequiresPassword">Requires Password</param>
		/// <param name="htModules">Product modules</param>
		public Product(
				int iProductId,
				string strName,
				string strDisplayName,
				bool bRestricted,
				string strDescription,
				bool bReleased,
				bool bSupport64Bits,
				bool bNeedsAdminRights,
				DateTime dtCreationDate,
				bool bIsOld,
				bool bPreferLightSetup,
				bool bIncludeCompanyDirectory,
				bool bHasNewArxDirectoryNameFormat,
				bool bRequiresPassword,
				Hashtable htModules)
			: this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, bSupport64Bits, bNeedsAdminRights, dtCreationDate, bIsOld, bPreferLightSetup, bIncludeCompanyDirectory, bHasNewArxDirectoryNameFormat, htModules)
		{
            this.RequiresPassword = bRequiresPassword;
		}


		/// <summary>
		/// Product constructor.
		/// </summary>
		/// <param name="iProductId">Product identifier</param>
		/// <param name="strName">Product technical name</param>
		/// <param name="strDisplayName">Product display name</param>
		/// <param name="bRestricted">Product Is Restricted or not</param>
		/// <param name="strDescription">Product description</param>
		/// <param name="bReleased">Product is released or not</param>
		/// <param name="bSupport64Bits">Product support 64 bits or not</param>
		/// <param name="bNeedsAdminRights">Product needs Administrator Rights or not</param>
		/// <param name="dtCreationDate">Product Creation Date</param>
		/// <param name="bIsOld">Product is old or not</param>
		/// <param name="bPreferLightSetup">Prefer Light Setup</param>
		/// <param name="bIncludeCompanyDirectory">Include Company Directory</param>
		/// <param name="bHasNewArxDirectoryNameFormat">Has New Arx Directory Name Format</param>
		/// <param name="bRequiresPassword">Requires Password</param>
		/// <param name="bUsesBundle">Uses Bundle</param>
		public Product(
				int iProductId,
				string strName,
				string strDisplayName,
				bool bRestricted,
				string strDescription,
				bool bReleased,
				bool bSupport64Bits,
				bool bNeedsAdminRights,
				DateTime dtCreationDate,
				bool bIsOld,
				bool bPreferLightSetup,
				bool bIncludeCompanyDirectory,
				bool bHasNewArxDirectoryNameFormat,
				bool bRequiresPassword,
				bool bUsesBundle)
			: this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, bSupport64Bits, bNeedsAdminRights, dtCreationDate, bIsOld, bPreferLightSetup, bIncludeCompanyDirectory, bHasNewArxDirectoryNameFormat, bRequiresPassword)
		{
            this.UsesBundle = bUsesBundle;
		}


		/// <summary>
		/// Product constructor.
		/// </summary>
		/// <param name="iProductId">Product identifier</param>
		/// <param name="strName">Product technical name</param>
		/// <param name="strDisplayName">Product display name</param>
		/// <param name="bRestricted">Product Is Restricted or not</param>
		/// <param name="strDescription">Product description</param>
		/// <param name="bReleased">Product is released or not</param>
		/// <param name="bSupport64Bits">Product support 64 bits or not</param>
		/// <param name="bNeedsAdminRights">Product needs Administrator Rights or not</param>
		/// <param name="dtCreationDate">Product Creation Date</param>
		/// <param name="bIsOld">Product is old or not</param>
		/// <param name="bPreferLightSetup">Prefer Light Setup</param>
		/// <param name="bIncludeCompanyDirectory">Include Company Directory</param>
		/// <param name="bHasNewArxDirectoryNameFormat">Has New Arx Directory Name Format</param>
		/// <param name="bRequiresPassword">Requires Password</param>
		/// <param name="bUsesBundle">Uses Bundle</param>
		/// <param name="htModules">Product modules</param>
		public Product(
				int iProductId,
				string strName,
				string strDisplayName,
				bool bRestricted,
				string strDescription,
				bool bReleased,
				bool bSupport64Bits,
				bool bNeedsAdminRights,
				DateTime dtCreationDate,
				bool bIsOld,
				bool bPreferLightSetup,
				bool bIncludeCompanyDirectory,
				bool bHasNewArxDirectoryNameFormat,
				bool bRequiresPassword,
				bool bUsesBundle,
				Hashtable htModules)
			: this(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, bSupport64Bits, bNeedsAdminRights, dtCreationDate, bIsOld, bPreferLightSetup, bIncludeCompanyDirectory, bHasNewArxDirectoryNameFormat, bRequiresPassword, htModules)
		{
            this.UsesBundle = bUsesBundle;
		}



		/// <summary>
		/// Copy from a given product object all the Pr2 info parameters to the other given product object all the Pr1 info parameters.
		/// </summary>
		/// <param name="pr1">Product that must contain the copied info</param>
		/// <param name="pr2">Product that contains the info to copy</param>
		public static void CopyPr2InfoToPr1Info(Product pr1, Product pr2)
		{
			// A null source leaves the target untouched.
			if (pr2 == null)
			{
				return;
			}
			if (pr1 == null)
			{
				pr1 = new Product();
			}

            // Values are read through pr2's getters. Missing keys are therefore copied as their
            // defaults: 0, empty text, false, DateTime.MinValue, or true for NeedsAdminRights.
            pr1.CreationDate = pr2.CreationDate;
            pr1.Description = pr2.Description;
            pr1.DisplayName = pr2.DisplayName;
            pr1.IsOld = pr2.IsOld;
            pr1.Name = pr2.Name;
            pr1.NeedsAdminRights = pr2.NeedsAdminRights;
            pr1.Restricted = pr2.Restricted;
            pr1.Released = pr2.Released;
            pr1.SetModules = pr2.Modules;
            pr1.SetProductId = pr2.ProductId;
            pr1.Support64Bits = pr2.Support64Bits;
            pr1.IsOld = pr2.IsOld;
            pr1.PreferLightSetup = pr2.PreferLightSetup;
            pr1.IncludeCompanyDirectory = pr2.IncludeCompanyDirectory;
            pr1.HasNewArxDirectoryNameFormat = pr2.HasNewArxDirectoryNameFormat;
            pr1.RequiresPassword = pr2.RequiresPassword;
            pr1.UsesBundle = pr2.UsesBundle;
		}

		/// <summary>
		/// Returns the Name, CreationDate and DisplayName of this product.
		/// </summary>
		/// <returns>Name, CreationDate and DisplayName of the product</returns>
        public string GetDisplayNameAndCreationDate()
        {
            string strNameCreationDate = "";
            strNameCreationDate = this.ToString();
            // Uses ToString, which is DisplayName. Month and day are not zero-padded, so
            // DateTime.MinValue gives "<display name> - 1/1/1".
            strNameCreationDate = strNameCreationDate + " - " + this.CreationDate.Year.ToString() + "/" + this.CreationDate.Month.ToString() + "/" + this.CreationDate.Day.ToString();

            return strNameCreationDate;
        }

		/// <summary>
		/// ToString()
		/// </summary>
		/// <returns>The DisplayName of the product</returns>
		public override string ToString()
		{
			return this.DisplayName;
		}

        /// <summary>
        /// Indicates if a zip is or not added to any of the product modules.
        /// </summary>
        /// <param name="strZipFileName">File name of the zip</param>
        /// <param name="zipFile">Zip file found in a module, or null</param>
        /// <returns>True > The zip is added to a module; False > The zip is not added to any module</returns>
        public bool IsZipFileAddedToAnyModule(string strZipFileName, ref ZipFile zipFile)
        {
            // The output is cleared first, so every false result leaves zipFile null.
            zipFile = null;

            if (strZipFileName.Trim().Length == 0)
            {
                return false;
            }
            // Searches the cached table. It sees what was last read through Modules or assigned
            // through SetModules, and is read through Modules when no table is cached yet.
            if (m_htModules == null)
            {
                m_htModules = this.Modules;
            }
            if (m_htModules == null)
            {
                return false;
            }
            if (m_htModules.Count == 0)
            {
                return false;
            }

            // Null modules and modules without zips are skipped, and the first match wins.
            // Hashtable order is not fixed, so when a zip sits in several modules, which one is
            // returned is unspecified.
            foreach (Module module in m_htModules.Values)
            {
                if (module != null)
                {
                    if (module.ZipFiles != null)
                    {
                        if (module.ZipFiles.Count > 0)
                        {
                            if (module.ZipFiles.ContainsKey(strZipFileName))
                            {
                                // A key whose value is not a ZipFile is passed over and the search
                                // goes on.
                                if (module.ZipFiles[strZipFileName] is ZipFile)
                                {
                                    zipFile = (ZipFile) module.ZipFiles[strZipFileName];
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
 
        }


	}
}
