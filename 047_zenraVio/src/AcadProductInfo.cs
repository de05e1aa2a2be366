/*
 * Describes one installed AutoCAD product: its name, its version in two forms, install and
 * registry paths, platform and a set of named profiles. Every public constructor chains down to
 * one private constructor that stores the shared fields. The overloads differ in whether profiles
 * arrive as a Hashtable or a typed dictionary, and in whether the version arrives as a release
 * name such as "R24.0" or a year such as 2021; the other form is derived through two lookup
 * tables. Profile queries read the single profile dictionary, and the product name's prefix
 * decides the short-name enum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using zenraVio.Hardware;

namespace zenraVio
{
  public class AcadProductInfo
  {
    #region Public fields

    public string ProductName
    {
      get { return m_strProductName; }
    }

    public string VersionName
    {
      get { return m_strVersion; }
    }

    public int Version
    {
      get { return m_iVersion; }
    }

    public string InstallPath
    {
      get { return m_strInstallPath; }
    }

    public bool IsCurrentVersion
    {
      get { return m_bIsCurrentVersion; }
    }

    public string SerialNumber
    {
      get { return m_strSerialNumber; }
    }

    public string ProductNameShort
    {
      get { return m_strProductNameShort; }
    }

    public Dictionary<string, AcadProfileInfo> AcadProfiles
    {
        get { return m_dicAcadProfileInfo; }
    }

    /// <summary>
    /// Builds a new Hashtable copy on every call, so adding to or removing from the result does not
    /// change the profile dictionary; a null dictionary yields an empty table.
    /// </summary>
    public Hashtable Profiles
    {
        get { return m_dicAcadProfileInfo == null ? new Hashtable() : new Hashtable(m_dicAcadProfileInfo); }
    }

    /// <summary>
    /// The setter replaces the whole dictionary reference; no other member of this class reads it.
    /// </summary>
    public Dictionary<string, AcadProfileGenerationInfo> AcadProfileGenerationInfoDictionary
    {
      get { return m_dicAcadProfileGenerationInfo; }
      set { m_dicAcadProfileGenerationInfo = value; }
    }

    public string RegistryPath
    {
      get { return m_strRegistryPath; }
    }

    /// <summary>
    /// Returns the text after the last backslash of the registry path, for example "A\B\C" gives
    /// "C". A whitespace-only path, a path with no backslash such as "ABC", and a path ending in a
    /// backslash such as "A\B\" all give an empty string.
    /// </summary>
    public string ProductKeyName
    {
      get 
      { 
          if( m_strRegistryPath.Trim().Length == 0)
          {
              return "";
          }
          int iSubKeyNameIndex = m_strRegistryPath.LastIndexOf('\\');
          if( iSubKeyNameIndex < 0)
          {
              return ("");
          }
          if( iSubKeyNameIndex >= m_strRegistryPath.Length - 1)
          {
              return ("");
          }
          string strSubKeyName = m_strRegistryPath.Substring( iSubKeyNameIndex + 1);
          return (strSubKeyName); 
      }
    }

    public OSPlatform OperatingSystemPlatform
    {
        get { return m_osPlatform; }
    }

    #endregion

    #region Private fields

    private string m_strProductName = "";
    private string m_strVersion = "";
    private int m_iVersion = 0;
    private string m_strInstallPath = "";
    private bool m_bIsCurrentVersion = false;
    private string m_strSerialNumber = "";    
    private string m_strProductNameShort = "";
    /// <summary>
    /// This prefix and the next are compared case-insensitively in GetAutocadProductShortName.
    /// </summary>
    private string m_strAutocadArchitecture = "AutoCAD Architecture";
    private string m_strAutocad = "AutoCAD";

      /// <summary>
      /// Starts empty. The Hashtable constructor replaces it only when given a non-empty table,
      /// while the typed constructor assigns the caller's dictionary reference as is, which may be
      /// null; the null checks in the profile methods cover that case.
      /// </summary>
      private Dictionary<string, AcadProfileInfo> m_dicAcadProfileInfo = new Dictionary<string, AcadProfileInfo>();
      private Hashtable m_htProfiles = new Hashtable();
      private Dictionary<string, AcadProfileGenerationInfo> m_dicAcadProfileGenerationInfo = new Dictionary<string, AcadProfileGenerationInfo>();    
      private string m_strRegistryPath = "";
      private OSPlatform m_osPlatform;

    #endregion

      #region Constructor
      /// <summary>
      /// Base of the constructor chain; it leaves the version name "" and the version number 0 for
      /// the public constructors to fill in.
      /// </summary>
      private AcadProductInfo(string strProductName, string strInstallPath, bool bIsCurrentVersion, string strSerialNumber, string strProductNameShort, string strRegistryPath, OSPlatform osPlatform)
      {
          m_strProductName = strProductName;
          m_strInstallPath = strInstallPath;
          m_bIsCurrentVersion = bIsCurrentVersion;
          m_strSerialNumber = strSerialNumber;
          m_strProductNameShort = strProductNameShort;
          m_strRegistryPath = strRegistryPath;
          m_osPlatform = osPlatform;
      }

      /// <summary>
      /// Each Hashtable key is cast to string and each value to AcadProfileInfo, so an entry of
      /// another type throws InvalidCastException. A null or empty table keeps the empty dictionary
      /// from the field initializer.
      /// </summary>
      private AcadProductInfo(string strProductName, string strInstallPath, bool bIsCurrentVersion, string strSerialNumber, string strProductNameShort, Hashtable htProfiles, string strRegistryPath, OSPlatform osPlatform)
          : this(strProductName, strInstallPath, bIsCurrentVersion, strSerialNumber, strProductNameShort, strRegistryPath, osPlatform)
      {
          if (htProfiles != null && htProfiles.Count > 0)
          {
              m_dicAcadProfileInfo = htProfiles.Cast<System.Collections.DictionaryEntry>().ToDictionary(kvp => (string)kvp.Key, kvp => (AcadProfileInfo)kvp.Value);
          }
      }
      /// <summary>
      /// Stores the caller's dictionary itself, so later changes the caller makes to it show
      /// through AcadProfiles.
      /// </summary>
      private AcadProductInfo(string strProductName, string strInstallPath, bool bIsCurrentVersion, string strSerialNumber, string strProductNameShort, Dictionary<string, AcadProfileInfo> dicAcadProfileInfo, string strRegistryPath, OSPlatform osPlatform)
          : this(strProductName, strInstallPath, bIsCurrentVersion, strSerialNumber, strProductNameShort, strRegistryPath, osPlatform)
      {
          m_dicAcadProfileInfo = dicAcadProfileInfo;
      }

      /// <summary>
      /// The year is looked up from the release name; an unknown name sets Version to 0 while
      /// VersionName keeps the text as given.
      /// </summary>
      public AcadProductInfo(string strProductName, string strVersion, string strInstallPath, bool bIsCurrentVersion, string strSerialNumber, string strProductNameShort, Hashtable htProfiles, string strRegistryPath, OSPlatform osPlatform)
          : this(strProductName, strInstallPath, bIsCurrentVersion, strSerialNumber, strProductNameShort, htProfiles, strRegistryPath, osPlatform)
      {
          m_strVersion = strVersion;
          m_iVersion = GetAutocadVersionByAutocadVersionName(strVersion);
      }

      public AcadProductInfo(string strProductName, string strVersion, string strInstallPath, bool bIsCurrentVersion, string strSerialNumber, string strProductNameShort, Dictionary<string, AcadProfileInfo> dicAcadProfileInfo, string strRegistryPath, OSPlatform osPlatform)
          : this(strProductName, strInstallPath, bIsCurrentVersion, strSerialNumber, strProductNameShort, dicAcadProfileInfo, strRegistryPath, osPlatform)
      {
          m_strVersion = strVersion;
          m_iVersion = GetAutocadVersionByAutocadVersionName(strVersion);
      }

      /// <summary>
      /// Serial number and short product name are set to empty strings.
      /// </summary>
      public AcadProductInfo(string strProductName, string strVersion, string strInstallPath, bool bIsCurrentVersion, Hashtable htProfiles, string strRegistryPath, OSPlatform osPlatform)
          : this(strProductName, strVersion, strInstallPath, bIsCurrentVersion,
                "", "", htProfiles, strRegistryPath, osPlatform)
      {
      }

      public AcadProductInfo(string strProductName, string strVersion, string strInstallPath, bool bIsCurrentVersion, Dictionary<string, AcadProfileInfo> dicAcadProfileInfo, string strRegistryPath, OSPlatform osPlatform)
          : this(strProductName, strVersion, strInstallPath, bIsCurrentVersion,
                "", "", dicAcadProfileInfo, strRegistryPath, osPlatform)
      {
      }

      /// <summary>
      /// The release name is looked up from the year; an unlisted year such as 2003 leaves
      /// VersionName empty while Version keeps the number.
      /// </summary>
      public AcadProductInfo(string strProductName, int iVersion, string strInstallPath, bool bIsCurrentVersion, string strSerialNumber, string strProductNameShort, Hashtable htProfiles, string strRegistryPath, OSPlatform osPlatform)
          : this(strProductName, strInstallPath, bIsCurrentVersion, strSerialNumber, strProductNameShort, htProfiles, strRegistryPath, osPlatform)
      {
          m_iVersion = iVersion;
          m_strVersion = GetAutocadVersionNameByAutocadVersion(iVersion);
      }

      public AcadProductInfo(string strProductName, int iVersion, string strInstallPath, bool bIsCurrentVersion, Hashtable htProfiles, string strRegistryPath, OSPlatform osPlatform)
          : this(strProductName, iVersion, strInstallPath, bIsCurrentVersion, "", "", htProfiles, strRegistryPath, osPlatform)
      {
      }
      #endregion

      /// <summary>
      /// Matches exact, case-sensitive strings only. Several R15 names all map to 2000, so a round
      /// trip through the reverse table turns "R15.1" into 2000 and then into "R15.3". Null, empty
      /// and unlisted names all give 0.
      /// </summary>
      private int GetAutocadVersionByAutocadVersionName(string strVersion)
      {
          if (string.IsNullOrEmpty(strVersion))
              return 0;
          if (strVersion == "R15.0" || strVersion == "R15.1" || strVersion == "R15.2" || strVersion == "R15.3")//"R15.0" can be removed, since the registry uses "R15.3/55.0x49"
              return 2000;
          if (strVersion == "R16.0")
              return 2004;
          if (strVersion == "R16.1")
              return 2005;
          if (strVersion == "R16.2")
              return 2006;
          if (strVersion == "R17.0")
              return 2007;
          if (strVersion == "R17.1")
              return 2008;
          if (strVersion == "R17.2")
              return 2009;
          if (strVersion == "R18.0")
              return 2010;
          if (strVersion == "R18.1")
              return 2011;
          if (strVersion == "R18.2")
              return 2012;
          if (strVersion == "R19.0")
              return 2013;
          if (strVersion == "R19.1")
              return 2014;
          if (strVersion == "R20.0")
              return 2015;
          if (strVersion == "R20.1")
              return 2016;
          if (strVersion == "R21.0")
              return 2017;
          if (strVersion == "R22.0")
              return 2018;
          if (strVersion == "R23.0")
              return 2019;
          if (strVersion == "R23.1")
              return 2020;
          if (strVersion == "R24.0")
              return 2021;
          if (strVersion == "R24.1")
              return 2022;
          if (strVersion == "R24.2")
              return 2023;
          if (strVersion == "R24.3")
              return 2024;
          if (strVersion == "R25.0")
              return 2025;
          
          return 0;
      }

      /// <summary>
      /// Inverse of GetAutocadVersionByAutocadVersionName for each year it lists, for example 2021
      /// gives "R24.0", which maps back to 2021. Years 2001 to 2003 and any unlisted year give an
      /// empty string.
      /// </summary>
      private string GetAutocadVersionNameByAutocadVersion(int iVersion)
      {
          if (iVersion == 2000)
              return "R15.3";
          if (iVersion == 2004)
              return "R16.0";
          if (iVersion == 2005)
              return "R16.1";
          if (iVersion == 2006)
              return "R16.2";
          if (iVersion == 2007)
              return "R17.0";
          if (iVersion == 2008)
              return "R17.1";
          if (iVersion == 2009)
              return "R17.2";
          if (iVersion == 2010)
              return "R18.0";
          if (iVersion == 2011)
              return "R18.1";
          if (iVersion == 2012)
              return "R18.2";
          if (iVersion == 2013)
              return "R19.0";
          if (iVersion == 2014)
              return "R19.1";
          if (iVersion == 2015)
              return "R20.0";
          if (iVersion == 2016)
              return "R20.1";
          if (iVersion == 2017)
              return "R21.0";
          if (iVersion == 2018)
              return "R22.0";
          if (iVersion == 2019)
              return "R23.0";
          if (iVersion == 2020)
              return "R23.1";
          if (iVersion == 2021)
              return "R24.0";
          if (iVersion == 2022)
              return "R24.1";
          if (iVersion == 2023)
              return "R24.2";
          if (iVersion == 2024)
              return "R24.3";
          if (iVersion == 2025)
              return "R25.0";
          
          return "";
      }

    /// <summary>
    /// Walks the profile values, skips null entries and those whose IsPureAcadProfile is false, and
    /// keys the result by ProfileName rather than by the original key. When two pure profiles share
    /// a name, the first one in enumeration order is kept. The result is a new dictionary and is
    /// never null.
    /// </summary>
    public Dictionary<string, AcadProfileInfo> GetPureAcadProfileInfoDic()
      {
        Dictionary<string, AcadProfileInfo> dicRet = new Dictionary<string, AcadProfileInfo>();
        if (m_dicAcadProfileInfo == null || m_dicAcadProfileInfo.Count == 0)
        {
            return dicRet;
        }

        foreach (AcadProfileInfo acadProfileInfo in m_dicAcadProfileInfo.Values)
        {
            if (acadProfileInfo != null && acadProfileInfo.IsPureAcadProfile)
            {
                if (dicRet.ContainsKey(acadProfileInfo.ProfileName) == false)
                {
                    dicRet.Add(acadProfileInfo.ProfileName, acadProfileInfo);
                }
            }
        }
        return dicRet;
      }

    /// <summary>
    /// Same result as GetPureAcadProfileInfoDic.
    /// </summary>
    public Dictionary<string, AcadProfileInfo> GetPureAcadProfilesDic()
    {
          return GetPureAcadProfileInfoDic();
    }

     /// <summary>
     /// Hashtable copy of the pure-profile dictionary; an empty table is returned when no pure
     /// profiles exist.
     /// </summary>
     public Hashtable GetPureAcadProfiles()
      {
      Hashtable htRetAcadProfiles = new Hashtable();
      Dictionary<string, AcadProfileInfo> acadProfileDic = GetPureAcadProfileInfoDic();
      if (acadProfileDic == null || acadProfileDic.Count == 0)
      {
          return htRetAcadProfiles;
      }
      htRetAcadProfiles = new Hashtable(acadProfileDic);
      return htRetAcadProfiles;
      }

      /// <summary>
      /// Matches ProfileName ignoring case and returns the first match in dictionary enumeration
      /// order. A null or empty name, an empty or null dictionary, or no match all give null.
      /// </summary>
      public AcadProfileInfo GetAcadProfileInfo(string strProfileName)
      {
          if (string.IsNullOrEmpty(strProfileName))
              return null;

          if (this.AcadProfiles == null || this.AcadProfiles.Count == 0)
              return null;

          IEnumerable<AcadProfileInfo> acadProfileInfoQuery = this.AcadProfiles.Values.Where(acadProfile => string.Compare(acadProfile.ProfileName, strProfileName,true) == 0);
          
          if (acadProfileInfoQuery == null || acadProfileInfoQuery.Count() == 0)
              return null;
          return (acadProfileInfoQuery.First());
      }

    /// <summary>
    /// Swaps in a new empty dictionary. A caller that already holds the old dictionary through
    /// AcadProfiles keeps seeing the old entries.
    /// </summary>
    public void InitializeAcadProfileInfo()
      {
       m_dicAcadProfileInfo = new Dictionary<string, AcadProfileInfo>();  
      }


      /// <summary>
      /// The Architecture prefix is tested first because any name that starts with it also starts
      /// with the plain AutoCAD prefix. For example, "AutoCAD Architecture 2021" gives ACA,
      /// "autocad 2021" gives Autocad, and a name with neither prefix gives NONE.
      /// </summary>
      public AutocadProductShortName GetAutocadProductShortName()
      {
          if (String.IsNullOrEmpty(this.ProductName))
              return AutocadProductShortName.NONE;

          if (this.ProductName.ToUpper().StartsWith(m_strAutocadArchitecture.ToUpper()))
              return AutocadProductShortName.ACA;
          else if (this.ProductName.ToUpper().StartsWith(m_strAutocad.ToUpper()))
              return AutocadProductShortName.Autocad;
          else
              return AutocadProductShortName.NONE;
      }

      /// <summary>
      /// Win32 appends " (32 bits)" and x64 appends " (64 bits)"; any other platform value returns
      /// the bare product name.
      /// </summary>
      public override string ToString()
      {
          if (m_osPlatform == OSPlatform.Win32)
              return (m_strProductName + " (32 bits)");
          if (m_osPlatform == OSPlatform.x64)
              return (m_strProductName + " (64 bits)");
          return m_strProductName;          
      }
  }
}
