/*
 * Keeps a process-wide table of customer products keyed by name. For each product it also keeps a
 * set of sub versions, each stored in its own XML file, and four tables of zip files whose
 * per-version dates those sub versions hold. The static constructor fills the table once, either
 * from GalvatecIO with modules taken from the local database, or by SOAP-deserializing product XML
 * files from two directories. Each product persists its state through its property bag, which
 * holds the sub version references (name to XML path) and the zip tables; the non-serialized
 * caches are rebuilt after deserialization. Saving runs in order: SerializeCPSubVersions writes
 * each sub version file and rebuilds the references, then the product itself is written as
 * Name.xml.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;
using System.Threading;
using System.Windows.Forms;
using zenraVio.DataBase;
using zenraVio.Persistence;
using zenraVio.Security;

namespace zenraVio.Applications
{
  /// <summary>
  /// Installed customer product with its sub versions and zip files.
  /// </summary>
  [Serializable]
  public class CustomerProduct : Product
  {
    /// <summary>
    /// File name prefix used by ModifyCPSubVersion to rebuild the expected XML path of a sub
    /// version. It is set once in the static constructor.
    /// </summary>
    [NonSerialized]
    private static string m_strCustomerProductSubVersionDataXmlFilePrefix;
    /// <summary>
    /// Shared registry of every known product, keyed by Name. The static constructor fills it, and
    /// each constructor adds its instance only when the name is still free, so the first instance
    /// under a name stays registered. GetCustomerProduct and DeleteCustomerProduct read and edit
    /// it, and SerializeCustomerProducts walks it.
    /// </summary>
    private static Hashtable m_htCustomerProductsInstalled;
    /// <summary>
    /// Serialized with the product. It is the persistent home of the zip file tables and the other
    /// named properties read here, such as "Product InstallPath" and "Version Info".
    /// </summary>
    private PropertyBag m_PropertyBag;

    /// <summary>
    /// Cache for the "Company ZipFiles" property. Deserialization does not run field initializers,
    /// so this and the other non-serialized tables are null after loading, and each property getter
    /// recreates them.
    /// </summary>
    [NonSerialized]
    private Hashtable m_htCompanyZipFiles = new Hashtable();
    [NonSerialized]
    private Hashtable m_htCustomerZipFiles = new Hashtable();
    [NonSerialized]
    private Hashtable m_htTslZipFiles = new Hashtable();
    [NonSerialized]
    private Hashtable m_htCustomZipFiles = new Hashtable();
    /// <summary>
    /// Sub version name to XML file path. The getter replaces this with the table held in the base
    /// Properties bag whenever that bag has one.
    /// </summary>
    [NonSerialized]
    private Hashtable m_htCPSubVersionsRefs = new Hashtable();
    /// <summary>
    /// Loaded sub versions keyed by DownLocName. It is filled only by LoadCPSubVersions and
    /// AddCPSubVersion and is never serialized, so after deserialization it starts as null.
    /// </summary>
    [NonSerialized]
    private Hashtable m_htCPSubVersions = new Hashtable();

    /// <summary>
    /// Runs once, on first use of the class, before any constructor can register into the shared
    /// table.
    /// </summary>
    static CustomerProduct()
    {
      m_strCustomerProductSubVersionDataXmlFilePrefix = "Data_";
      m_htCustomerProductsInstalled = new Hashtable();

      // With no product XML files present, the table comes from GalvatecIO. Modules are then
      // attached only when the local database object and its associated file actually exist.
      if (!ProductManager.Instance.ExistCustomerProductsXmlFiles())
      {
        m_htCustomerProductsInstalled = GalvatecIO.GetCustomerProductsInstalled();

        if (m_htCustomerProductsInstalled != null &&
            GALVATECUserFPLocal.Instance.DataBase != null &&
            GALVATECUserFPLocal.Instance.DataBase.DataBaseInfoAssociated != null &&
            File.Exists(GALVATECUserFPLocal.Instance.DataBase.DataBaseInfoAssociated.DataBaseFilePath))
        {
          foreach (CustomerProduct cp in m_htCustomerProductsInstalled.Values)
          {
            cp.SetModules = GALVATECUserFPLocal.Instance.GetModulesForProduct(cp.Name);
          }
        }
      }
      else
      {
        // Products from the second directory are combined into the first table only when that
        // directory yielded at least one product.
        m_htCustomerProductsInstalled = DeserializeCustomerProducts(ProductManager.Instance.GetCustomerProductXmlFilesDirPath());
        Hashtable htSoftProducts = DeserializeCustomerProducts(ProductManager.Instance.LordaLioCustomerProductsXmlFilesDirPath);
        if (htSoftProducts != null && htSoftProducts.Count > 0)
        {
          m_htCustomerProductsInstalled = Utilities.JoinHashTables(m_htCustomerProductsInstalled, htSoftProducts);
        }
      }
    }

    /// <summary>
    /// Registers the product, reloads sub versions from the stored references, then adds the given
    /// release without replacing. If a loaded sub version already has the same DownLocName, the
    /// loaded object stays, but its reference path is still rewritten from cpsvRelease.InstallPath
    /// by AddCPSubVersion.
    /// </summary>
    public CustomerProduct(int iProductId, string strName, string strDisplayName, bool bRestricted, string strDescription, bool bReleased, Hashtable htModules, CPSubVersion cpsvRelease)
      : base(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, htModules)
    {
      m_PropertyBag = new PropertyBag(this);

      if (!m_htCustomerProductsInstalled.ContainsKey(Name))
      {
        m_htCustomerProductsInstalled.Add(Name, this);
      }

      LoadCPSubVersions(true);
      AddCPSubVersion(cpsvRelease, false);
    }

    /// <summary>
    /// Same registration and sub version reload as the other constructor, without adding a release
    /// sub version.
    /// </summary>
    public CustomerProduct(int iProductId, string strName, string strDisplayName, bool bRestricted, string strDescription, bool bReleased, Hashtable htModules)
      : base(iProductId, strName, strDisplayName, bRestricted, strDescription, bReleased, htModules)
    {
      m_PropertyBag = new PropertyBag(this);

      if (!m_htCustomerProductsInstalled.ContainsKey(Name))
      {
        m_htCustomerProductsInstalled.Add(Name, this);
      }

      LoadCPSubVersions(true);
    }

    /// <summary>
    /// Prefix of the xml files holding the sub version data
    /// </summary>
    public static string CustomerProductSubVersionDataXmlFilePrefix
    {
      get { return m_strCustomerProductSubVersionDataXmlFilePrefix; }
    }

    /// <summary>
    /// Sub version name to xml file path
    /// </summary>
    public Hashtable CPSubVersionReferences
    {
      // Reads through to the "Customer Product SubVersions References" entry of the base
      // Properties bag. The local table is returned only when that entry is missing or holds no
      // Hashtable. Callers that edit the returned table therefore edit the bag's own object.
      get
      {
        if (m_htCPSubVersionsRefs == null)
        {
          m_htCPSubVersionsRefs = new Hashtable();
        }
        if (!this.Properties.ContainsProperty("Customer Product SubVersions References"))
        {
          return m_htCPSubVersionsRefs;
        }
        if (!(this.Properties["Customer Product SubVersions References"].Value is Hashtable))
        {
          return m_htCPSubVersionsRefs;
        }
        m_htCPSubVersionsRefs = this.Properties["Customer Product SubVersions References"].Value as Hashtable;
        return m_htCPSubVersionsRefs;
      }
      set
      {
        // Writing back through the bag makes a freshly created local table persistent as well.
        m_htCPSubVersionsRefs = value;
        this.Properties["Customer Product SubVersions References"].Value = m_htCPSubVersionsRefs;
      }
    }

    public Hashtable CompanyZipFiles
    {
      // Returns the bag's "Company ZipFiles" table when it exists and holds a Hashtable, and
      // otherwise the local cache. The Customer, Tsl and Custom properties below follow the same
      // pattern, each with its own property key.
      get
      {
        if (m_htCompanyZipFiles == null)
        {
          m_htCompanyZipFiles = new Hashtable();
        }
        if (!CPProperties.ContainsProperty("Company ZipFiles"))
        {
          return m_htCompanyZipFiles;
        }
        if (!(CPProperties["Company ZipFiles"].Value is Hashtable))
        {
          return m_htCompanyZipFiles;
        }
        m_htCompanyZipFiles = CPProperties["Company ZipFiles"].Value as Hashtable;
        return m_htCompanyZipFiles;
      }
      set
      {
        // The Set*ZipFileDate methods call this setter last, so that a table created locally ends
        // up stored in the property bag.
        m_htCompanyZipFiles = value;
        CPProperties["Company ZipFiles"].Value = m_htCompanyZipFiles;
      }
    }

    public Hashtable CustomerZipFiles
    {
      get
      {
        if (m_htCustomerZipFiles == null)
        {
          m_htCustomerZipFiles = new Hashtable();
        }
        if (!CPProperties.ContainsProperty("Customer ZipFiles"))
        {
          return m_htCustomerZipFiles;
        }
        if (!(CPProperties["Customer ZipFiles"].Value is Hashtable))
        {
          return m_htCustomerZipFiles;
        }
        m_htCustomerZipFiles = CPProperties["Customer ZipFiles"].Value as Hashtable;
        return m_htCustomerZipFiles;
      }
      set
      {
        m_htCustomerZipFiles = value;
        CPProperties["Customer ZipFiles"].Value = m_htCustomerZipFiles;
      }
    }

    public Hashtable TslZipFiles
    {
      get
      {
        if (m_htTslZipFiles == null)
        {
          m_htTslZipFiles = new Hashtable();
        }
        if (!CPProperties.ContainsProperty("Tsl ZipFiles"))
        {
          return m_htTslZipFiles;
        }
        if (!(CPProperties["Tsl ZipFiles"].Value is Hashtable))
        {
          return m_htTslZipFiles;
        }
        m_htTslZipFiles = CPProperties["Tsl ZipFiles"].Value as Hashtable;
        return m_htTslZipFiles;
      }
      set
      {
        m_htTslZipFiles = value;
        CPProperties["Tsl ZipFiles"].Value = m_htTslZipFiles;
      }
    }

    public Hashtable CustomZipFiles
    {
      get
      {
        if (m_htCustomZipFiles == null)
        {
          m_htCustomZipFiles = new Hashtable();
        }
        if (!CPProperties.ContainsProperty("Custom ZipFiles"))
        {
          return m_htCustomZipFiles;
        }
        if (!(CPProperties["Custom ZipFiles"].Value is Hashtable))
        {
          return m_htCustomZipFiles;
        }
        m_htCustomZipFiles = CPProperties["Custom ZipFiles"].Value as Hashtable;
        return m_htCustomZipFiles;
      }
      set
      {
        m_htCustomZipFiles = value;
        CPProperties["Custom ZipFiles"].Value = m_htCustomZipFiles;
      }
    }

    public Hashtable GetCPSubVersions
    {
      get
      {
        // Loads sub versions lazily: with bRefresh false, LoadCPSubVersions returns at once
        // whenever the cache already has entries.
        LoadCPSubVersions(false);
        return m_htCPSubVersions;
      }
    }

    public static Hashtable GetCustomerProductsInstalled
    {
      get { return m_htCustomerProductsInstalled; }
    }

    public PropertyBag CPProperties
    {
      get { return m_PropertyBag; }
    }

    public override string ToString()
    {
      return base.ToString();
    }

    /// <summary>
    /// Collects products whose upper-cased invariant name starts with either of the two literal
    /// prefixes. Null entries are skipped. An empty or null registry gives an empty dictionary.
    /// </summary>
    public static Dictionary<string, CustomerProduct> GetInstalledGarviNixBasedCustomerProducts()
    {
      Dictionary<string, CustomerProduct> dicProducts = new Dictionary<string, CustomerProduct>();

      if (GetCustomerProductsInstalled == null)
      {
        return dicProducts;
      }
      if (GetCustomerProductsInstalled.Count == 0)
      {
        return dicProducts;
      }

      foreach (CustomerProduct cp in GetCustomerProductsInstalled.Values)
      {
        if (cp == null)
        {
          continue;
        }

        string strUpperName = cp.Name.ToUpper(CultureInfo.InvariantCulture);
        if (strUpperName.StartsWith("GARVINIX") || strUpperName.StartsWith("HSBMAS"))
        {
          if (!dicProducts.ContainsKey(cp.Name))
          {
            dicProducts.Add(cp.Name, cp);
          }
        }
      }

      return dicProducts;
    }

    /// <summary>
    /// Keyed by DownLocName; cpsv must not be null. An existing entry is kept unless bReplace is
    /// set. The reference is written in both cases, as InstallPath plus "\" plus the file name from
    /// GetXmFileNameToCPSubVersion. The method always returns true.
    /// </summary>
    public bool AddCPSubVersion(CPSubVersion cpsv, bool bReplace)
    {
      if (m_htCPSubVersions == null)
      {
        m_htCPSubVersions = new Hashtable();
      }

      if (!m_htCPSubVersions.ContainsKey(cpsv.DownLocName))
      {
        m_htCPSubVersions.Add(cpsv.DownLocName, cpsv);
      }
      else if (bReplace)
      {
        m_htCPSubVersions.Remove(cpsv.DownLocName);
        m_htCPSubVersions.Add(cpsv.DownLocName, cpsv);
      }

      Hashtable htReferences = CPSubVersionReferences;
      string strXmlFilePath = cpsv.InstallPath + "\\" + CPSubVersion.GetXmFileNameToCPSubVersion(cpsv.DownLocName);
      if (htReferences.ContainsKey(cpsv.DownLocName))
      {
        htReferences[cpsv.DownLocName] = strXmlFilePath;
      }
      else
      {
        htReferences.Add(cpsv.DownLocName, strXmlFilePath);
      }
      // Assigning back stores the table in the properties bag even when the getter handed out a
      // table the bag did not yet hold.
      CPSubVersionReferences = htReferences;

      return true;
    }

    /// <summary>
    /// Looks the sub version up by name and forwards it to the overload below. It returns false
    /// when the name is not loaded.
    /// </summary>
    public bool DeleteCPSubVersion(string strDownLocName)
    {
      if (!m_htCPSubVersions.ContainsKey(strDownLocName))
      {
        return false;
      }
      return DeleteCPSubVersion((CPSubVersion)m_htCPSubVersions[strDownLocName]);
    }

    /// <summary>
    /// Removes the sub version from the cache and then its reference. The reference is removed from
    /// the table object the getter returns, which is the bag's own table when the bag has one. It
    /// returns true once the cache entry is gone, whether or not a reference existed.
    /// </summary>
    public bool DeleteCPSubVersion(CPSubVersion cpsv)
    {
      if (m_htCPSubVersions == null)
      {
        return false;
      }
      if (!m_htCPSubVersions.ContainsKey(cpsv.DownLocName))
      {
        return false;
      }

      m_htCPSubVersions.Remove(cpsv.DownLocName);

      if (CPSubVersionReferences == null)
      {
        return true;
      }
      if (!CPSubVersionReferences.ContainsKey(cpsv.DownLocName))
      {
        return true;
      }

      CPSubVersionReferences.Remove(cpsv.DownLocName);
      return true;
    }

    /// <summary>
    /// Moves a loaded sub version to a new directory. The new directory must exist and at least one
    /// reference must be stored.
    /// </summary>
    public bool ModifyCPSubVersion(string strOldCPSubVersionDirPath, string strNewCPSubVersionDirPath)
    {
      if (strOldCPSubVersionDirPath.Trim().Length == 0)
      {
        return false;
      }
      if (!Directory.Exists(strNewCPSubVersionDirPath))
      {
        return false;
      }
      if (CPSubVersionReferences == null || CPSubVersionReferences.Count == 0)
      {
        return false;
      }

      Hashtable htReferences = CPSubVersionReferences;
      string strReferencePath = "";
      string strOldXmlFilePath = "";

      foreach (string strVersionName in htReferences.Keys)
      {
        if (strVersionName.Trim().Length == 0)
        {
          continue;
        }

        strReferencePath = htReferences[strVersionName].ToString();
        if (strReferencePath.Trim().Length == 0)
        {
          continue;
        }

        // Builds the path a reference must equal exactly, ignoring case: for old dir C:\A and name
        // v1 this gives C:\A\Data_v1.xml. References in any other form never match.
        strOldXmlFilePath = strOldCPSubVersionDirPath + "\\" + CustomerProductSubVersionDataXmlFilePrefix + strVersionName + ".xml";
        if (strReferencePath.ToUpperInvariant() != strOldXmlFilePath.ToUpperInvariant())
        {
          continue;
        }

        // Only the first matching loaded sub version is moved. The reference itself keeps the old
        // path until SerializeCPSubVersions rebuilds the references.
        if (m_htCPSubVersions.ContainsKey(strVersionName) && m_htCPSubVersions[strVersionName] != null)
        {
          ((CPSubVersion)m_htCPSubVersions[strVersionName]).InstallPath = strNewCPSubVersionDirPath;
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Fills the sub version cache from the referenced XML files. When none loads, it falls back to
    /// one Release sub version built from the product's install path and version properties.
    /// </summary>
    public void LoadCPSubVersions(bool bRefresh)
    {
      if (m_htCPSubVersions == null)
      {
        m_htCPSubVersions = new Hashtable();
      }
      // Without bRefresh, a non-empty cache is kept as it is; an empty cache is always reloaded.
      if (m_htCPSubVersions.Count > 0 && !bRefresh)
      {
        return;
      }

      m_htCPSubVersions.Clear();

      // Iterates a copy because AddCPSubVersion writes into the references table, and changing a
      // Hashtable while enumerating it would throw.
      Hashtable htReferences = new Hashtable(CPSubVersionReferences);
      if (htReferences == null || htReferences.Count == 0)
      {
        return;
      }

      foreach (string strXmlFilePath in htReferences.Values)
      {
        // References whose file no longer exists are skipped but left in the references table.
        if (!File.Exists(strXmlFilePath))
        {
          continue;
        }

        CPSubVersion cpsv = CPSubVersion.DeserializeCPSubVersion(strXmlFilePath);
        if (cpsv != null)
        {
          AddCPSubVersion(cpsv, false);
        }
      }

      // The fallback release is built only when no file yielded a sub version. It needs both
      // "Product InstallPath" as a string and "Version Info" as a ProductVersion; if either is
      // missing or of another type, the cache stays empty.
      if (m_htCPSubVersions.Count > 0)
      {
        return;
      }
      if (m_PropertyBag == null)
      {
        return;
      }
      if (!CPProperties.ContainsProperty("Product InstallPath"))
      {
        return;
      }
      if (!(CPProperties["Product InstallPath"].Value is string))
      {
        return;
      }

      string strInstallPath = CPProperties["Product InstallPath"].Value as string;

      if (!CPProperties.ContainsProperty("Version Info"))
      {
        return;
      }
      if (!(CPProperties["Version Info"].Value is ProductVersion))
      {
        return;
      }

      ProductVersion pv = (ProductVersion)CPProperties["Version Info"].Value;
      CPSubVersion cpsvRelease = new CPSubVersion(strInstallPath, pv, softVersionType.Release, Name);
      AddCPSubVersion(cpsvRelease, false);
    }

    /// <summary>
    /// Removes every file in the top level of the install directory whose name starts with the sub
    /// version file prefix, ignoring case, so that stale data files for other names disappear
    /// before rewriting. It does nothing when the directory is missing.
    /// </summary>
    private void DeleteOldXmFilesToCPSubVersion(CPSubVersion cpsv)
    {
      if (!Directory.Exists(cpsv.InstallPath))
      {
        return;
      }

      DirectoryInfo di = new DirectoryInfo(cpsv.InstallPath);
      FileInfo[] files = di.GetFiles();
      if (files == null || files.Length == 0)
      {
        return;
      }

      string strPrefix = CPSubVersion.XmFileNamePrefixToCPSubVersion.ToUpper(CultureInfo.InvariantCulture);
      foreach (FileInfo fi in files)
      {
        if (fi != null && fi.Name.ToUpper(CultureInfo.InvariantCulture).StartsWith(strPrefix))
        {
          // File.Delete throws on read-only files, so attributes are reset first.
          fi.Attributes = FileAttributes.Normal;
          File.Delete(fi.FullName);
        }
      }
    }

    /// <summary>
    /// Asks the user for a folder. The dialog result is ignored and only the chosen path's
    /// existence counts, so cancelling with no selection counts as an invalid path.
    /// </summary>
    public static string RequireNewCPSVInstallPath(CPSubVersion cpsv)
    {
      System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
      string strTitle = Translator.TM("|Select carefully the root folder of| ") + cpsv.PropietaryProductName + " " + cpsv.DownLocDsiplayName + Translator.TM(" |in your computer.|");
      dlg.Description = strTitle;
      dlg.ShowDialog();

      string strPath = dlg.SelectedPath;
      if (!Directory.Exists(strPath))
      {
        string strMsg = Translator.TM("|The product version directory selected is not valid.|\n\n");
        strMsg += Translator.TM("|If you do not select this product version directory, the product version will not be available to be used in your computer|\n\n");
        strMsg += Translator.TM("|Do you want to select this path again?|");

        // Answering No returns an empty string, which callers detect with Directory.Exists. Any
        // other answer recurses and shows the dialog again.
        if (MessageManager.ShowMessage(Application.ProductName, messageType.Question, strMsg) == DialogResult.No)
        {
          return "";
        }
        return RequireNewCPSVInstallPath(cpsv);
      }

      return strPath;
    }

    /// <summary>
    /// Rewrites each in-memory sub version to its XML file and rebuilds the references from
    /// scratch. A sub version that is skipped or fails to serialize ends up with no reference, so a
    /// later LoadCPSubVersions will not find it.
    /// </summary>
    public void SerializeCPSubVersions()
    {
      // Cleared before GetCPSubVersions is read. If the cache is empty at this point, the reload
      // finds no references and only the properties-based fallback can appear.
      CPSubVersionReferences.Clear();

      if (GetCPSubVersions == null)
      {
        return;
      }

      foreach (CPSubVersion cpsv in GetCPSubVersions.Values)
      {
        if (cpsv == null)
        {
          continue;
        }

        // Old data files are deleted before writing, so if serialization fails, nothing remains on
        // disk for this sub version.
        DeleteOldXmFilesToCPSubVersion(cpsv);
        string strXmlFilePath = cpsv.InstallPath + "\\" + CPSubVersion.GetXmFileNameToCPSubVersion(cpsv.DownLocName);

        // A missing install directory triggers a prompt. Declining, or giving no valid folder,
        // leaves the sub version unsaved and unreferenced. A chosen folder becomes the new
        // InstallPath and the target path is recomputed.
        if (!Directory.Exists(cpsv.InstallPath))
        {
          string strMsg = Translator.TM("|The product version path| ") + cpsv.InstallPath + Translator.TM(" |for the version| ") + cpsv.DownLocDsiplayName + Translator.TM(" |cannot be found|\n\n") + Translator.TM(" |If you continue using this product version, please select carefully the product version path in your computer|\n\n") + Translator.TM("|Do you want to select this path?|");
          if (MessageManager.ShowMessage(Application.ProductName, messageType.Question, strMsg) == DialogResult.No)
          {
            continue;
          }

          string strNewPath = RequireNewCPSVInstallPath(cpsv);
          if (!Directory.Exists(strNewPath))
          {
            continue;
          }

          cpsv.InstallPath = strNewPath;
          strXmlFilePath = cpsv.InstallPath + "\\" + CPSubVersion.GetXmFileNameToCPSubVersion(cpsv.DownLocName);
        }

        // A reference is added only after a successful write, and only once per DownLocName.
        if (CPSubVersion.SerializeCPSubVersion(cpsv, strXmlFilePath) && !CPSubVersionReferences.ContainsKey(cpsv.DownLocName))
        {
          CPSubVersionReferences.Add(cpsv.DownLocName, strXmlFilePath);
        }
      }
    }

    /// <summary>
    /// Returns null when the name is not loaded or the entry is not a CPSubVersion.
    /// </summary>
    public CPSubVersion GetCPSubVersionFromDownLocName(string strDownLocName)
    {
      if (GetCPSubVersions == null)
      {
        return null;
      }
      if (!GetCPSubVersions.ContainsKey(strDownLocName))
      {
        return null;
      }
      if (!(GetCPSubVersions[strDownLocName] is CPSubVersion))
      {
        return null;
      }
      return (CPSubVersion)GetCPSubVersions[strDownLocName];
    }

    /// <summary>
    /// Returns the stored XML path for the name, or null when there is none. It reads references
    /// only and does not load the sub version.
    /// </summary>
    public string GetCPSubVersionPath(string strVersionName)
    {
      if (!CPSubVersionReferences.ContainsKey(strVersionName))
      {
        return null;
      }
      return CPSubVersionReferences[strVersionName] as string;
    }

    /// <summary>
    /// Looks up the shared registry; it returns null for unknown names or entries of another type.
    /// </summary>
    public static CustomerProduct GetCustomerProduct(string strProductName)
    {
      if (!GetCustomerProductsInstalled.ContainsKey(strProductName))
      {
        return null;
      }
      if (!(GetCustomerProductsInstalled[strProductName] is CustomerProduct))
      {
        return null;
      }
      return (CustomerProduct)GetCustomerProductsInstalled[strProductName];
    }

    /// <summary>
    /// Removes the product from memory only. Its XML file stays until DeleteCustomerProductXmlFile
    /// is called.
    /// </summary>
    public static void DeleteCustomerProduct(string strProductName)
    {
      if (!GetCustomerProductsInstalled.ContainsKey(strProductName))
      {
        return;
      }
      GetCustomerProductsInstalled.Remove(strProductName);
    }

    /// <summary>
    /// Picks the highest sub version of the given type, comparing Version first, then ServicePack,
    /// then Build. Every entry and its VersionInfo must be non-null. A candidate replaces the
    /// current best only when strictly higher, so among equal versions the first one met in the
    /// Hashtable's enumeration order is kept.
    /// </summary>
    public static CPSubVersion GetMajorCPSubVerFromSoftVerType(CustomerProduct cp, softVersionType versionType)
    {
      CPSubVersion cpsvMajor = null;
      Hashtable htSubVersions = cp.GetCPSubVersions;
      if (htSubVersions == null || htSubVersions.Count == 0)
      {
        return null;
      }

      foreach (CPSubVersion cpsv in htSubVersions.Values)
      {
        if (cpsv.VersionType != versionType)
        {
          continue;
        }

        if (cpsvMajor == null)
        {
          cpsvMajor = cpsv;
        }
        else if (cpsvMajor.VersionInfo.Version <= cpsv.VersionInfo.Version)
        {
          if (cpsvMajor.VersionInfo.Version < cpsv.VersionInfo.Version)
          {
            cpsvMajor = cpsv;
          }
          else if (cpsvMajor.VersionInfo.ServicePack <= cpsv.VersionInfo.ServicePack)
          {
            if (cpsvMajor.VersionInfo.ServicePack < cpsv.VersionInfo.ServicePack)
            {
              cpsvMajor = cpsv;
            }
            else if (cpsvMajor.VersionInfo.Build < cpsv.VersionInfo.Build)
            {
              cpsvMajor = cpsv;
            }
          }
        }
      }

      return cpsvMajor;
    }

    /// <summary>
    /// Same ranking as GetMajorCPSubVerFromSoftVerType, over all sub versions regardless of type.
    /// </summary>
    public static CPSubVersion GetMajorCPSubVer(CustomerProduct cp)
    {
      CPSubVersion cpsvMajor = null;
      Hashtable htSubVersions = cp.GetCPSubVersions;
      if (htSubVersions == null || htSubVersions.Count == 0)
      {
        return null;
      }

      foreach (CPSubVersion cpsv in htSubVersions.Values)
      {
        if (cpsvMajor == null)
        {
          cpsvMajor = cpsv;
        }
        else if (cpsvMajor.VersionInfo.Version <= cpsv.VersionInfo.Version)
        {
          if (cpsvMajor.VersionInfo.Version < cpsv.VersionInfo.Version)
          {
            cpsvMajor = cpsv;
          }
          else if (cpsvMajor.VersionInfo.ServicePack <= cpsv.VersionInfo.ServicePack)
          {
            if (cpsvMajor.VersionInfo.ServicePack < cpsv.VersionInfo.ServicePack)
            {
              cpsvMajor = cpsv;
            }
            else if (cpsvMajor.VersionInfo.Build < cpsv.VersionInfo.Build)
            {
              cpsvMajor = cpsv;
            }
          }
        }
      }

      return cpsvMajor;
    }

    /// <summary>
    /// Ranks by type priority. The best Release and the best UntestedServiceRelease compete first,
    /// and Release wins when it is greater than or equal, as judged by
    /// IsCPSubVersion1MajorOrEqualToCPSubVersion2. Only when that yields nothing does the best Beta
    /// count, and after it the best Development.
    /// </summary>
    public static CPSubVersion GetMajorCPSubVerBasedOnSoftVersionPriorities(CustomerProduct cp)
    {
      CPSubVersion cpsvRelease = GetMajorCPSubVerFromSoftVerType(cp, softVersionType.Release);
      CPSubVersion cpsvUntested = GetMajorCPSubVerFromSoftVerType(cp, softVersionType.UntestedServiceRelease);
      CPSubVersion cpsvResult = null;

      List<CPSubVersion> lstCandidates = new List<CPSubVersion>();
      if (cpsvRelease != null)
      {
        lstCandidates.Add(cpsvRelease);
      }
      if (cpsvUntested != null)
      {
        lstCandidates.Add(cpsvUntested);
      }

      // The comparison runs only when the helper finds a valid product version among the non-null
      // candidates. Otherwise cpsvResult stays null and the Beta and Development steps decide.
      if (CPSubVersion.HasAnyCPSubVersionAValidProductVersion(lstCandidates))
      {
        if (CPSubVersion.IsCPSubVersion1MajorOrEqualToCPSubVersion2(cpsvRelease, cpsvUntested))
        {
          cpsvResult = cpsvRelease;
        }
        else
        {
          cpsvResult = cpsvUntested;
        }
      }

      if (cpsvResult != null)
      {
        return cpsvResult;
      }

      cpsvResult = GetMajorCPSubVerFromSoftVerType(cp, softVersionType.Beta);
      if (cpsvResult != null)
      {
        return cpsvResult;
      }

      cpsvResult = GetMajorCPSubVerFromSoftVerType(cp, softVersionType.Development);
      return cpsvResult;
    }

    /// <summary>
    /// Finds the sub version of pr's registered product whose existing install path equals the
    /// given path, ignoring case, and asks FpDllLink for the fingerprint file in that directory.
    /// Only a null pr sets a message; an unknown product or no matching path returns null with an
    /// empty message.
    /// </summary>
    public static FileInfo GetExistingFingerPrintFileFromCPSVInstalledInSpecificPath(Product pr, string strInstallationPathToCheck, ref string strReturnMsg)
    {
      strReturnMsg = "";
      if (pr == null)
      {
        strReturnMsg = Translator.TM("|There is no any Product to check.|");
        return null;
      }

      CustomerProduct cp = GetCustomerProduct(pr.Name);
      if (cp == null || cp.GetCPSubVersions == null || cp.GetCPSubVersions.Count == 0)
      {
        return null;
      }

      CPSubVersion cpsvFound = null;
      foreach (CPSubVersion cpsv in cp.GetCPSubVersions.Values)
      {
        if (cpsv != null && Directory.Exists(cpsv.InstallPath) &&
            cpsv.InstallPath.ToUpperInvariant() == strInstallationPathToCheck.ToUpperInvariant())
        {
          cpsvFound = cpsv;
          break;
        }
      }

      if (cpsvFound == null)
      {
        return null;
      }
      if (!Directory.Exists(cpsvFound.InstallPath))
      {
        return null;
      }

      DirectoryInfo di = new DirectoryInfo(cpsvFound.InstallPath);
      strReturnMsg = "";
      return FpDllLink.GetFingerPrintFile(di, ref strReturnMsg);
    }

    /// <summary>
    /// Returns the type whose best sub version has the latest recorded date for the given module
    /// zip. Missing dates count as DateTime.MinValue, and each later type must be strictly later to
    /// win. As a result, ties and the case with no dates at all return Release.
    /// </summary>
    public softVersionType GetLastSoftVerTypeUpdatedForModuleZip(string strModuleName, string strZipFileName)
    {
      CPSubVersion cpsvRelease = GetMajorCPSubVerFromSoftVerType(this, softVersionType.Release);
      CPSubVersion cpsvUntested = GetMajorCPSubVerFromSoftVerType(this, softVersionType.UntestedServiceRelease);
      CPSubVersion cpsvBeta = GetMajorCPSubVerFromSoftVerType(this, softVersionType.Beta);
      CPSubVersion cpsvDevelopment = GetMajorCPSubVerFromSoftVerType(this, softVersionType.Development);

      string strReleaseDate = GetDateForModuleZip(cpsvRelease, strModuleName, strZipFileName);
      string strUntestedDate = GetDateForModuleZip(cpsvUntested, strModuleName, strZipFileName);
      string strBetaDate = GetDateForModuleZip(cpsvBeta, strModuleName, strZipFileName);
      string strDevelopmentDate = GetDateForModuleZip(cpsvDevelopment, strModuleName, strZipFileName);

      DateTime dtRelease = ToModuleZipDate(strReleaseDate);
      DateTime dtUntested = ToModuleZipDate(strUntestedDate);
      DateTime dtBeta = ToModuleZipDate(strBetaDate);
      DateTime dtDevelopment = ToModuleZipDate(strDevelopmentDate);

      DateTime dtLast = dtRelease;
      softVersionType lastType = softVersionType.Release;

      if (dtUntested > dtLast)
      {
        dtLast = dtUntested;
        lastType = softVersionType.UntestedServiceRelease;
      }
      if (dtBeta > dtLast)
      {
        dtLast = dtBeta;
        lastType = softVersionType.Beta;
      }
      if (dtDevelopment > dtLast)
      {
        dtLast = dtDevelopment;
        lastType = softVersionType.Development;
      }

      return lastType;
    }

    /// <summary>
    /// Parses with en-US rules. Null or empty text becomes DateTime.MinValue, and text that does
    /// not parse throws a FormatException out of the calling method.
    /// </summary>
    private static DateTime ToModuleZipDate(string strDate)
    {
      if (string.IsNullOrEmpty(strDate))
      {
        return DateTime.MinValue;
      }
      return Convert.ToDateTime(strDate, new CultureInfo("en-US"));
    }

    /// <summary>
    /// Walks Modules, then the module, then its zip entry, and returns an empty string at the first
    /// missing or mistyped step. The date itself is kept by the sub version under the zip file's
    /// Name.
    /// </summary>
    public string GetDateForModuleZip(CPSubVersion cpsv, string strModuleName, string strZipFileName)
    {
      if (cpsv == null)
      {
        return "";
      }
      if (Modules == null)
      {
        return "";
      }
      if (!Modules.ContainsKey(strModuleName))
      {
        return "";
      }
      if (!(Modules[strModuleName] is Module))
      {
        return "";
      }

      Module mod = (Module)Modules[strModuleName];
      if (mod == null || mod.ZipFiles == null)
      {
        return "";
      }
      if (!mod.ZipFiles.ContainsKey(strZipFileName))
      {
        return "";
      }
      if (!(mod.ZipFiles[strZipFileName] is ZipFile))
      {
        return "";
      }

      ZipFile zf = (ZipFile)mod.ZipFiles[strZipFileName];
      if (zf == null)
      {
        return "";
      }

      return cpsv.GetDateForProductZipFileInEnglishFormat(zf.Name);
    }

    /// <summary>
    /// Same lookup over the Company table; cpsv must be non-null once the zip entry is found. The
    /// Customer, Tsl and Custom variants below differ only in the table and the sub version getter
    /// they use.
    /// </summary>
    public string GetDateForCompanyFile(CPSubVersion cpsv, string strZipFileName)
    {
      if (CompanyZipFiles == null)
      {
        return "";
      }
      if (!CompanyZipFiles.ContainsKey(strZipFileName))
      {
        return "";
      }
      if (!(CompanyZipFiles[strZipFileName] is ZipFile))
      {
        return "";
      }

      ZipFile zf = (ZipFile)CompanyZipFiles[strZipFileName];
      if (zf == null)
      {
        return "";
      }

      return cpsv.GetDateForCompanyZipFileInEnglishFormat(zf.Name);
    }

    public string GetDateForCustomerFile(CPSubVersion cpsv, string strZipFileName)
    {
      if (CustomerZipFiles == null)
      {
        return "";
      }
      if (!CustomerZipFiles.ContainsKey(strZipFileName))
      {
        return "";
      }
      if (!(CustomerZipFiles[strZipFileName] is ZipFile))
      {
        return "";
      }

      ZipFile zf = (ZipFile)CustomerZipFiles[strZipFileName];
      if (zf == null)
      {
        return "";
      }

      return cpsv.GetDateForCustomerZipFileInEnglishFormat(zf.Name);
    }

    public string GetDateForTslFile(CPSubVersion cpsv, string strZipFileName)
    {
      if (TslZipFiles == null)
      {
        return "";
      }
      if (!TslZipFiles.ContainsKey(strZipFileName))
      {
        return "";
      }
      if (!(TslZipFiles[strZipFileName] is ZipFile))
      {
        return "";
      }

      ZipFile zf = (ZipFile)TslZipFiles[strZipFileName];
      if (zf == null)
      {
        return "";
      }

      return cpsv.GetDateForTslZipFileInEnglishFormat(zf.Name);
    }

    public string GetDateForCustomFile(CPSubVersion cpsv, string strZipFileName)
    {
      if (CustomZipFiles == null)
      {
        return "";
      }
      if (!CustomZipFiles.ContainsKey(strZipFileName))
      {
        return "";
      }
      if (!(CustomZipFiles[strZipFileName] is ZipFile))
      {
        return "";
      }

      ZipFile zf = (ZipFile)CustomZipFiles[strZipFileName];
      if (zf == null)
      {
        return "";
      }

      return cpsv.GetDateForCustomZipFileInEnglishFormat(zf.Name);
    }

    /// <summary>
    /// Creates an entry with id -1 and a date of DateTime.MinValue, because Convert.ToDateTime
    /// returns MinValue for a null string. It is added under its Name, and Hashtable.Add throws if
    /// that name is already present, so callers check first.
    /// </summary>
    private ZipFile CreateNewZipFileForModule(ref Module mod, string strZipFileName, bool bIncludeFilesToInstall)
    {
      ZipFile zf = new ZipFile(-1, strZipFileName, Convert.ToDateTime((string)null), "");
      zf.IncludeFilesToInstall = bIncludeFilesToInstall;
      mod.ZipFiles.Add(zf.Name, zf);
      return zf;
    }

    /// <summary>
    /// Stores mod in Modules under its name, replacing any existing object there, so later lookups
    /// see the caller's instance. It adds the zip entry when missing and records the date in the
    /// sub version rather than in the ZipFile.
    /// </summary>
    public bool SetZipFileDateForModule(CPSubVersion cpsv, Module mod, string strZipFileName, DateTime dtLastUpdating)
    {
      if (Modules == null || mod == null || mod.ZipFiles == null)
      {
        return false;
      }

      if (!Modules.ContainsKey(mod.Name))
      {
        Modules.Add(mod.Name, mod);
      }
      else
      {
        Hashtable htModules = Modules;
        lock (htModules)
        {
          Modules.Remove(mod.Name);
          Modules.Add(mod.Name, mod);
        }
      }

      ZipFile zf = null;
      if (!mod.ZipFiles.ContainsKey(strZipFileName))
      {
        zf = CreateNewZipFileForModule(ref mod, strZipFileName, false);
      }
      else
      {
        if (!(mod.ZipFiles[strZipFileName] is ZipFile))
        {
          return false;
        }
        zf = (ZipFile)mod.ZipFiles[strZipFileName];
      }

      if (zf == null)
      {
        return false;
      }

      // The date write is serialized on the sub version object, so concurrent callers holding the
      // same cpsv do not interleave.
      lock (cpsv)
      {
        cpsv.SetDateForProductZipFile(zf.Name, dtLastUpdating);
      }

      return true;
    }

    /// <summary>
    /// Adds a missing zip entry, then records the date in the sub version. New entries use
    /// ZipFileTypes[1] when that key exists, and a description with ".zip" removed,
    /// case-sensitively: "Tools.zip" becomes "Tools", while "Tools.ZIP" stays unchanged.
    /// </summary>
    public bool SetCompanyZipFileDate(CPSubVersion cpsv, string strZipFileName, DateTime dtLastUpdating)
    {
      Hashtable htZipFiles = CompanyZipFiles;
      if (htZipFiles == null)
      {
        return false;
      }

      ZipFile zf = null;
      string strDescription = "";
      if (!htZipFiles.ContainsKey(strZipFileName))
      {
        strDescription = "";
        ZipFileType zft = null;
        if (ZipFileType.ZipFileTypes != null && ZipFileType.ZipFileTypes.ContainsKey(1))
        {
          zft = ZipFileType.ZipFileTypes[1];
        }
        strDescription = strZipFileName.Replace(".zip", "");
        zf = new ZipFile(-1, strZipFileName, Convert.ToDateTime((string)null), "", ZipType.CompanyFile, 0L, zft, false, strDescription);
        // The entry is added to the table the property returned before the date is set, so it
        // stays there in memory even when the date write then fails.
        htZipFiles.Add(zf.Name, zf);
      }
      else
      {
        if (!(htZipFiles[strZipFileName] is ZipFile))
        {
          return false;
        }
        zf = (ZipFile)htZipFiles[strZipFileName];
      }

      if (zf == null)
      {
        return false;
      }
      if (!cpsv.SetDateForCompanyZipFile(zf.Name, dtLastUpdating))
      {
        return false;
      }

      // The table is written back to the bag only after the date was accepted.
      CompanyZipFiles = htZipFiles;
      return true;
    }

    /// <summary>
    /// Same flow as SetCompanyZipFileDate, creating CustomerFile entries in the Customer table.
    /// </summary>
    public bool SetCustomerZipFileDate(CPSubVersion cpsv, string strZipFileName, DateTime dtLastUpdating)
    {
      Hashtable htZipFiles = CustomerZipFiles;
      if (htZipFiles == null)
      {
        return false;
      }

      ZipFile zf = null;
      if (!htZipFiles.ContainsKey(strZipFileName))
      {
        ZipFileType zft = null;
        if (ZipFileType.ZipFileTypes != null && ZipFileType.ZipFileTypes.ContainsKey(1))
        {
          zft = ZipFileType.ZipFileTypes[1];
        }
        string strDescription = strZipFileName.Replace(".zip", "");
        zf = new ZipFile(-1, strZipFileName, Convert.ToDateTime((string)null), "", ZipType.CustomerFile, 0L, zft, false, strDescription);
        htZipFiles.Add(zf.Name, zf);
      }
      else
      {
        if (!(htZipFiles[strZipFileName] is ZipFile))
        {
          return false;
        }
        zf = (ZipFile)htZipFiles[strZipFileName];
      }

      if (zf == null)
      {
        return false;
      }
      if (!cpsv.SetDateForCustomerZipFile(zf.Name, dtLastUpdating))
      {
        return false;
      }

      CustomerZipFiles = htZipFiles;
      return true;
    }

    /// <summary>
    /// Same flow as SetCompanyZipFileDate, creating TslFile entries in the Tsl table.
    /// </summary>
    public bool SetTslZipFileDate(CPSubVersion cpsv, string strZipFileName, DateTime dtLastUpdating)
    {
      Hashtable htZipFiles = TslZipFiles;
      if (htZipFiles == null)
      {
        return false;
      }

      ZipFile zf = null;
      if (!htZipFiles.ContainsKey(strZipFileName))
      {
        ZipFileType zft = null;
        if (ZipFileType.ZipFileTypes != null && ZipFileType.ZipFileTypes.ContainsKey(1))
        {
          zft = ZipFileType.ZipFileTypes[1];
        }
        string strDescription = strZipFileName.Replace(".zip", "");
        zf = new ZipFile(-1, strZipFileName, Convert.ToDateTime((string)null), "", ZipType.TslFile, 0L, zft, false, strDescription);
        htZipFiles.Add(zf.Name, zf);
      }
      else
      {
        if (!(htZipFiles[strZipFileName] is ZipFile))
        {
          return false;
        }
        zf = (ZipFile)htZipFiles[strZipFileName];
      }

      if (zf == null)
      {
        return false;
      }
      if (!cpsv.SetDateForTslZipFile(zf.Name, dtLastUpdating))
      {
        return false;
      }

      TslZipFiles = htZipFiles;
      return true;
    }

    /// <summary>
    /// Same flow as SetCompanyZipFileDate, creating CustomFile entries in the Custom table.
    /// </summary>
    public bool SetCustomZipFileDate(CPSubVersion cpsv, string strZipFileName, DateTime dtLastUpdating)
    {
      Hashtable htZipFiles = CustomZipFiles;
      if (htZipFiles == null)
      {
        return false;
      }

      ZipFile zf = null;
      if (!htZipFiles.ContainsKey(strZipFileName))
      {
        ZipFileType zft = null;
        if (ZipFileType.ZipFileTypes != null && ZipFileType.ZipFileTypes.ContainsKey(1))
        {
          zft = ZipFileType.ZipFileTypes[1];
        }
        string strDescription = strZipFileName.Replace(".zip", "");
        zf = new ZipFile(-1, strZipFileName, Convert.ToDateTime((string)null), "", ZipType.CustomFile, 0L, zft, false, strDescription);
        htZipFiles.Add(zf.Name, zf);
      }
      else
      {
        if (!(htZipFiles[strZipFileName] is ZipFile))
        {
          return false;
        }
        zf = (ZipFile)htZipFiles[strZipFileName];
      }

      if (zf == null)
      {
        return false;
      }
      if (!cpsv.SetDateForCustomZipFile(zf.Name, dtLastUpdating))
      {
        return false;
      }

      CustomZipFiles = htZipFiles;
      return true;
    }

    /// <summary>
    /// Reads one SOAP-serialized product. A missing file, any exception or an object of another
    /// type gives null. Deserialization runs no constructor, so the product is not added to the
    /// shared registry here.
    /// </summary>
    public static CustomerProduct DeserializeCustomerProduct(string strCustomerProductXmlFilePath)
    {
      if (!File.Exists(strCustomerProductXmlFilePath))
      {
        return null;
      }

      FileInfo fi = new FileInfo(strCustomerProductXmlFilePath);
      FileStream fs = null;
      SoapFormatter formatter = new SoapFormatter();

      try
      {
        fs = new FileStream(fi.FullName, FileMode.Open, FileAccess.Read);
        object objDeserialized = formatter.Deserialize(fs);
        if (!(objDeserialized is CustomerProduct))
        {
          return null;
        }

        CustomerProduct cp = (CustomerProduct)objDeserialized;
        // The sub version cache is not serialized, so it is rebuilt from the references held in
        // the deserialized property bag.
        cp.LoadCPSubVersions(false);
        return cp;
      }
      catch (Exception)
      {
        return null;
      }
      finally
      {
        if (fs != null)
        {
          fs.Close();
        }
      }
    }

    /// <summary>
    /// Loads every *.xml file in the directory. Files that fail to load are skipped silently, and
    /// for a duplicated Name the first file read wins. A missing directory gives an empty table.
    /// </summary>
    public static Hashtable DeserializeCustomerProducts(string strXmlDirPath)
    {
      Hashtable htProducts = new Hashtable();
      if (!Directory.Exists(strXmlDirPath))
      {
        return htProducts;
      }

      DirectoryInfo di = new DirectoryInfo(strXmlDirPath);
      FileInfo[] files = di.GetFiles("*.xml");
      if (files == null || files.Length == 0)
      {
        return htProducts;
      }

      foreach (FileInfo fi in files)
      {
        if (fi == null || !fi.Exists)
        {
          continue;
        }

        CustomerProduct cp = DeserializeCustomerProduct(fi.FullName);
        if (cp != null && !htProducts.ContainsKey(cp.Name))
        {
          htProducts.Add(cp.Name, cp);
        }
      }

      return htProducts;
    }

    /// <summary>
    /// Writes every registered product to Name.xml, skipping null entries and names accepted by
    /// IsGarviNix23OrSuperior. Without elevated permissions it writes nothing and still returns
    /// true.
    /// </summary>
    public static bool SerializeCustomerProducts(string strXmlDirPath)
    {
      try
      {
        string strMsg = "";
        if (!SecurityManager.Instance.IsProcessRunningWithElevatedPermissions(ref strMsg))
        {
          return true;
        }

        if (!Directory.Exists(strXmlDirPath))
        {
          Directory.CreateDirectory(strXmlDirPath);
        }

        FileStream fs = null;
        foreach (CustomerProduct cp in m_htCustomerProductsInstalled.Values)
        {
          if (cp == null || ProductManager.Instance.IsGarviNix23OrSuperior(cp.Name))
          {
            continue;
          }

          // Sub versions are saved first so that the references serialized with the product point
          // to freshly written files. This call may prompt the user about missing folders.
          cp.SerializeCPSubVersions();
          string strXmlFilePath = strXmlDirPath + "\\" + cp.Name + ".xml";
          fs = null;
          try
          {
            fs = new FileStream(strXmlFilePath, FileMode.Create);
            new SoapFormatter().Serialize(fs, cp);
          }
          catch (Exception ex)
          {
            ExceptionHandler.Log(ex, true);
            // The first failure is logged and stops the loop, so products after it are not written
            // in this call.
            return false;
          }
          finally
          {
            if (fs != null)
            {
              fs.Close();
            }
          }
        }

        return true;
      }
      catch (Exception ex)
      {
        ExceptionHandler.Log(ex, true);
        return false;
      }
    }

    /// <summary>
    /// Saves one product, creating the directory when needed. It writes even without elevated
    /// permissions. A failure is logged and returns false only when elevated; without elevation it
    /// is reported as true.
    /// </summary>
    public static bool SerializeCustomerProduct(string strXmlDirPath, CustomerProduct cp)
    {
      string strMsg = "";
      bool bElevated = true;
      if (!SecurityManager.Instance.IsProcessRunningWithElevatedPermissions(ref strMsg))
      {
        bElevated = false;
      }

      try
      {
        if (cp == null)
        {
          return false;
        }

        if (!Directory.Exists(strXmlDirPath))
        {
          Directory.CreateDirectory(strXmlDirPath);
        }

        cp.SerializeCPSubVersions();
        Thread.Sleep(1);

        using (FileStream fs = new FileStream(strXmlDirPath + "\\" + cp.Name + ".xml", FileMode.Create))
        {
          new SoapFormatter().Serialize(fs, cp);
        }
        return true;
      }
      catch (Exception ex)
      {
        if (bElevated)
        {
          ExceptionHandler.Log(ex, true);
          return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Removes Name.xml for the product. Without elevated permissions, or when the file is absent,
    /// it returns true without deleting anything. Failures are logged and return false.
    /// </summary>
    public static bool DeleteCustomerProductXmlFile(string strXmlDirPath, string strCustomerProductName)
    {
      string strMsg = "";
      if (!SecurityManager.Instance.IsProcessRunningWithElevatedPermissions(ref strMsg))
      {
        return true;
      }

      string strXmlFilePath = strXmlDirPath + "\\" + strCustomerProductName + ".xml";
      try
      {
        if (!File.Exists(strXmlFilePath))
        {
          return true;
        }
        File.Delete(strXmlFilePath);
        return true;
      }
      catch (Exception ex)
      {
        ExceptionHandler.Log(ex, false);
        return false;
      }
    }
  }
}
