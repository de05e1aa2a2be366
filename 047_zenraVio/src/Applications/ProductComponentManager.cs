/*
 * Turns a set of zip files into ProductComponent objects named after the files, then keeps those
 * whose directory exists under a root folder. A name is derived by stripping ZipFileManager's
 * prefix and extension, compared case-insensitively. The panel driver component is picked out by
 * name and given the hardware-key-drivers nickname, and the directory filter looks for that
 * nickname rather than the derived path. A separate helper returns a component for the files
 * folder when that folder exists in a given directory.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;

using Microsoft.Win32;
using System.Security.Cryptography;

using zenraVio.Security;
using zenraVio.DataBase;
using zenraVio.Applications;

using zenraVio.Files;


namespace zenraVio.Applications
{
    public class ProductComponentManager
    {
        private static ProductComponentManager m_Instance;
        /// <summary>
        /// Compared case-insensitively with the name derived from each zip file.
        /// </summary>
        private readonly string m_strGalvatecPanelDriverComponentName = "PanelDriver";

        public string GalvatecPanelDriverComponentName
        {
            get { return m_strGalvatecPanelDriverComponentName; }
        }
        public static ProductComponentManager Instance
        {
            get { return m_Instance; }
        }



        #region ProductComponentManager
        static ProductComponentManager()
        {
            m_Instance = new ProductComponentManager();
        }

        public ProductComponentManager()
        {

        }
        #endregion ProductComponent


        #region Methods
        /// <summary>
        /// Strips the prefix, then the extension, each only when present, comparing them
        /// upper-cased with the invariant culture. Example: prefix + "A^B" + extension becomes
        /// "A^B". When the name is no longer than the prefix or extension being removed, "" is
        /// returned, and callers treat that as no component.
        /// </summary>
        private  string GetComponentNameFromZipFile(ZipFile zipFile)
        {
            if( zipFile == null || zipFile.Name.Trim().Length == 0 )
            {
                return "";
            }

            string strZipFileName = zipFile.Name;

            if(strZipFileName.ToUpper(CultureInfo.InvariantCulture).StartsWith( ZipFileManager.GalvatecZipFilePrefixName.ToUpper(CultureInfo.InvariantCulture) ) )
            {
                if (strZipFileName.Trim().Length > ZipFileManager.GalvatecZipFilePrefixName.Length)
                {
                    strZipFileName = strZipFileName.Substring(ZipFileManager.GalvatecZipFilePrefixName.Length);
                }
                else
                {
                    return "";
                }
            }

            if (strZipFileName.ToUpper(CultureInfo.InvariantCulture).EndsWith(ZipFileManager.ZipFileNameExtension.ToUpper(CultureInfo.InvariantCulture) ))
            {
                if (strZipFileName.Trim().Length > ZipFileManager.ZipFileNameExtension.Length)
                {

                    strZipFileName = strZipFileName.Substring(0, strZipFileName.Length - ZipFileManager.ZipFileNameExtension.Length);
                }
                else
                {
                    return "";
                }
            }


            return strZipFileName;
        }


        /// <summary>
        /// Makes one component per zip file whose derived name is non-empty, skipping null entries
        /// and names that reduce to "". The order follows the Hashtable's enumeration, which is not
        /// defined, and duplicates are kept.
        /// </summary>
        public List<ProductComponent> GetProductComponentsFromAllZipFiles(Hashtable htZipFiles)
        {
            List<ProductComponent> lstProductComponents = new List<ProductComponent>();

            if (htZipFiles == null || htZipFiles.Count == 0)
            {
                return lstProductComponents;
            }

            string strComponentNickname = "";
            foreach (ZipFile zipFile in htZipFiles.Values)
            {
                strComponentNickname = "";
                if (zipFile != null)
                {
                    strComponentNickname = GetComponentNameFromZipFile(zipFile);

                    if (strComponentNickname.Trim().Length != 0)
                    {
                        ProductComponent prodComp = null;

                        // The panel driver keeps its derived name but takes HardwareKeyDriversName
                        // as its nickname, which FilterProductComponentsBySubDirectories relies on
                        // to find its directory.
                        if (strComponentNickname.ToUpper(CultureInfo.InvariantCulture) == this.GalvatecPanelDriverComponentName.ToUpper(CultureInfo.InvariantCulture))
                        {
                            prodComp = new ProductComponent(strComponentNickname, ZipFileManager.HardwareKeyDriversName);
                        }
                        else
                        {
                            prodComp = new ProductComponent(strComponentNickname);
                        }

                        lstProductComponents.Add(prodComp);
                            
                    }
                }
            }


            return lstProductComponents;
        }

        /// <summary>
        /// Keeps a component only if its expected subdirectory exists under the root, and keeps the
        /// input order. An empty input or a missing root gives an empty list.
        /// </summary>
        public List<ProductComponent> FilterProductComponentsBySubDirectories(List<ProductComponent> lstProductComponents, string strRootDirPath)
        {
            List<ProductComponent> lstFilteredComponent = new List<ProductComponent>();

            if (lstProductComponents == null || lstProductComponents.Count == 0)
            {
                return lstFilteredComponent;
            }

            if (!Directory.Exists(strRootDirPath))
            {
                return lstFilteredComponent;
            }

            DirectoryInfo diRootDir = new DirectoryInfo(strRootDirPath);


            string strSubDirectoryName = "";
            foreach( ProductComponent prodComp in lstProductComponents )
            {
                strSubDirectoryName = "";
                if( prodComp != null )
                {
                    // Components nicknamed as hardware-key drivers are looked up by nickname. All
                    // others use the backslash path derived from the name, so "A^B" is looked for
                    // at root\A\B.
                    if(prodComp.ComponentNickname.ToUpper(CultureInfo.InvariantCulture) == ZipFileManager.HardwareKeyDriversName.ToUpper(CultureInfo.InvariantCulture) )
                    {
                        strSubDirectoryName = diRootDir.FullName + "\\" + prodComp.ComponentNickname;
                    }
                    else
                    {
                        strSubDirectoryName = diRootDir.FullName + "\\" + prodComp.DirInternalPathFromComponentName;
                    }


                    if (Directory.Exists(strSubDirectoryName))
                    {
                        lstFilteredComponent.Add(prodComp);
                    }
                }
            }

            return lstFilteredComponent;
        }

        /// <summary>
        /// Returns a component named after FilesManager's files folder when that folder exists
        /// directly under strDirPath, otherwise null. A blank path also gives null.
        /// </summary>
        public ProductComponent GetFilesComponentFromDirectory(string strDirPath)
        {
            if (strDirPath.Trim().Length == 0)
            {
                return null;
            }


            string strDirFilesFolder = strDirPath + @"\" + FilesManager.Instance.FilesFolderName;

            if (!Directory.Exists(strDirFilesFolder))
            {
                return null;
            }

            return new ProductComponent( FilesManager.Instance.FilesFolderName);
        }
        #endregion Methods
    }
}
