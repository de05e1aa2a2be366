using System;
using System.IO;
using System.Collections.Generic;


namespace zenraVio.Applications
{
    #region ApplicationData class


    /////////////////////////////////////////////////////////////////////////////
    // ApplicationData

    [Serializable]
    public class ApplicationData : zenraVio.Serialization.SerializationBase
    {
        #region Properties


        /// <summary>
        /// Gets and sets the SoftwareVersionType associated with the ApplicationData.
        /// </summary>
        public softVersionType SoftwareVersionType { get; set; }


        /// <summary>
        /// Gets and sets the LoaderVersionType associated with the ApplicationData.
        /// </summary>
        public LoaderVersionType LoaderVersionTypeAssociated { get; set; }


        /// <summary>
        /// Gets and sets the List of legit PackageNames associated with the ApplicationData.
        /// </summary>
        public List<string> PackageNames { get; set; }


        #endregion
        #region Constructors


        /// <summary>
        /// Construct a ApplicationData.
        /// </summary>
        public ApplicationData() {}


        /// <summary>
        /// Construct a ApplicationData.
        /// </summary>
        public ApplicationData(softVersionType softwareVersionType, LoaderVersionType loaderVersionType, List<string> lstPackageNames)
        {
            // The list is kept by reference, not copied, so later changes the caller makes to it
            // show in PackageNames; a null list stays null.
            SoftwareVersionType = softwareVersionType;
            LoaderVersionTypeAssociated = loaderVersionType;
            PackageNames = lstPackageNames;
        }


        #endregion
    }


    #endregion
    #region ApplicationInfo class


    /////////////////////////////////////////////////////////////////////////////
    // ApplicationInfo

    [Serializable]
    public class ApplicationInfo
    {
        #region Private Fields
        /// <summary>
        /// These defaults keep Name and ProductVersionAssociated non-null after the parameterless
        /// constructor; the setters and the other constructor accept null as given.
        /// </summary>
        private string m_strName = "";
        private ProductVersion m_ProductVaresion = new ProductVersion();
        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets the Name associated with the ApplicationInfo.
        /// </summary>
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        /// <summary>
        /// Gets and sets the ProductVersion associated with the ApplicationInfo.
        /// </summary>
        public ProductVersion ProductVersionAssociated
        {
            get { return m_ProductVaresion; }
            set { m_ProductVaresion = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Construct an ApplicationInfo.
        /// </summary>
        public ApplicationInfo() { }

        /// <summary>
        /// Construct an ApplicationInfo.
        /// </summary>
        public ApplicationInfo(string strName, ProductVersion pv)
        {
            m_strName = strName;
            m_ProductVaresion = pv;
        }

        #endregion
    }


    #endregion
    #region ApplicationsManager class


    /////////////////////////////////////////////////////////////////////////////
    // ApplicationsManager

    public class ApplicationsManager
    {
        #region Private Fields

        /// <summary>
        /// Created once by the static constructor before first use of the class, so Instance is
        /// never null.
        /// </summary>
        private static ApplicationsManager m_Instance;
        /// <summary>
        /// Passed to Utilities.GetDirPathOfSpecificParentDirName as the parent directory name to
        /// look for.
        /// </summary>
        private string m_strAutodeskApplicationPluginsDirName = "ApplicationPlugins";
        private string m_strPackageContentsXmlFileName = "PackageContents.xml";

        #endregion

        #region Properties

        /// <summary>
        /// Gets the AutodeskApplicationPluginsDirName associated with the zenraVio.Applications.ApplicationsManager.
        /// </summary>
        public string AutodeskApplicationPluginsDirName
        {
            get { return m_strAutodeskApplicationPluginsDirName; }
        }

        /// <summary>
        /// Gets the PackageContentsXmlFileName associated with the zenraVio.Applications.ApplicationsManager.
        /// </summary>
        public string PackageContentsXmlFileName
        {
            get { return m_strPackageContentsXmlFileName; }
        }

        /// <summary>
        /// Returns the singleton associated with the zenraVio.Applications.ApplicationsManager.
        /// </summary>
        public static ApplicationsManager Instance
        {
            get { return m_Instance; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Construct a zenraVio.Applications.ApplicationsManager.
        /// </summary>
        private ApplicationsManager() {}

        /// <summary>
        /// The runtime runs a static constructor once and in a thread-safe way, which is what keeps
        /// this a single instance.
        /// </summary>
        static ApplicationsManager()
        {
            m_Instance = new ApplicationsManager();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets a bool value from the given "DirectoryPathToCheck"
        /// that Indicates whether the current="DirectoryPathToCheck" 
        /// is a child dir of the "ApplicationPlugins" dir.
        /// </summary>
        public bool IsDirAChildOfApplicationsPluginsDir(string strDirectoryPathToCheck)
        {
            // Directory.Exists also returns false for null or empty paths, so such input is
            // rejected before the helper is called.
            if (!Directory.Exists(strDirectoryPathToCheck))
            {
                return false;
            }

            // Only a returned path that exists on disk counts; a null or empty result from the
            // helper fails this test.
            if (!Directory.Exists(Utilities.GetDirPathOfSpecificParentDirName(strDirectoryPathToCheck, m_strAutodeskApplicationPluginsDirName)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets a bool value from the current Dir
        /// that Indicates whether the current Dir
        /// is a child dir of the "ApplicationPlugins" dir.
        /// </summary>
        public bool IsCurrentDirAChildOfApplicationsPluginsDir()
        {
            // This is the process working directory, which may differ from where the executable
            // lives.
            string strCurrentDir = Directory.GetCurrentDirectory();

            // The callee checks existence again, so this test only returns early.
            if (!Directory.Exists(strCurrentDir))
            {
                return false;
            }

            return IsDirAChildOfApplicationsPluginsDir(strCurrentDir);
        }

        #endregion
    }


    #endregion
}
