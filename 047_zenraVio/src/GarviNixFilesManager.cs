using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Windows;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using System.Globalization;
using zenraVio.Version;
using zenraVio.Applications;
using zenraVio.Packing;

namespace zenraVio
{
    /// <summary>
    /// Singleton that looks for installed or backed-up versions from Galvatec_arx files.
    /// </summary>
    public class GarviNixFilesManager
    {
        #region Properties

        private static GarviNixFilesManager m_Instance;

        /// <summary>
        /// Indica si el archivo galvatec_Updater.zip existe, en el directorio indicado.
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public bool talneNexZipFileExists(string strPath)
        {
            if (!Directory.Exists(strPath))
            {
                return false;
            }

            /* Crear la instancia al directorio indicado*/
            DirectoryInfo diZipsDir = new DirectoryInfo(strPath);

            /* Obtener los archivos del directorio*/
            FileInfo[] fiFiles = diZipsDir.GetFiles();
            if (fiFiles == null)
            {
                return false;
            }

            /* Buscar si existe el archivo Galvatec_Updater.zip*/
            foreach (FileInfo fi in fiFiles)
            {
                // Ordinal exact match; a name with different letter case is not found.
                if (fi.Name.CompareTo("Galvatec_Updater.zip") == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Devuelve la Versión de garviNix desde el directorio de los Archivos Zip o Backup.
        /// </summary>
        /// <param name="strPath">Ruta de classificación de los archivos.</param>
        /// <returns>Version Mayor válida, 0 de no existir la versión en el Folder.</returns>
        public garviNixVersionInformation GetGarviNixVerFromZipFilesDir(string strPath)
        {
            garviNixVersionInformation garviNixVersion = new garviNixVersionInformation();
            garviNixVersion.Version = 0;
            garviNixVersion.ServicePack = 0;
            garviNixVersion.Build = 0;

            try
            {
                if (!Directory.Exists(strPath))
                {
                    return garviNixVersion;
                }

                /* Crear la instancia al directorio indicado*/
                DirectoryInfo diZipsDir = new DirectoryInfo(strPath);

                /* Obtener los archivos del directorio*/

                FileInfo[] fiFiles = diZipsDir.GetFiles();
                if (fiFiles == null)
                {
                    return garviNixVersion;
                }
                // Folders with fewer than three files are treated as holding no version.
                if (fiFiles.Length < 3)
                {
                    return garviNixVersion;
                }

                /* Buscar si existe el archivo Galvatec_arx*/
                FileInfo fiGalvatecArxZip = null;

                foreach (FileInfo fi in fiFiles)
                {
                    // The first match in the directory listing is used; GetFiles gives no
                    // particular order.
                    if ((fi.Name.ToUpper(CultureInfo.InvariantCulture).StartsWith("GALVATEC_ARX")))
                    {
                        fiGalvatecArxZip = fi;
                        break;
                    }
                }

                if (fiGalvatecArxZip == null)
                {
                    return garviNixVersion;
                }

                /* Se creará una carpeta temporal en donde se descomprimirá el Archivo Galvatec_arxNN.*/
                string strExtractDir = Path.GetTempPath() + "\\TempArxFile";
                if (!Directory.Exists(strExtractDir))
                {
                    // Fixed folder shared across calls; it is deleted afterwards on every normal
                    // path.
                    Directory.CreateDirectory(strExtractDir);
                }

                /* Copiar el archivo a la Carpeta temporal.*/
                File.Copy(
                    fiGalvatecArxZip.FullName,
                    strExtractDir + "\\" + fiGalvatecArxZip.Name, true);

                /* Descomprimir el Archivo.*/
                ZipManager.Instance.UnzipFile(
                    strExtractDir + "\\" + fiGalvatecArxZip.Name,
                    strExtractDir);

                DirectoryInfo diTempDir = new DirectoryInfo(strExtractDir);

                /* Carpeta descomprimida Galvatec_arxNN*/
                DirectoryInfo[] diGalvatecDirArx = diTempDir.GetDirectories();
                if (diGalvatecDirArx == null)
                {
                    Utilities.DeleteDirectoryWithoutNotifications(strExtractDir);
                    return garviNixVersion;
                }
                if (diGalvatecDirArx.Length == 0)
                {
                    Utilities.DeleteDirectoryWithoutNotifications(strExtractDir);
                    return garviNixVersion;
                }

                /* Archivos dentro de la carpeta Galvatec_arxNN*/
                FileInfo[] fiArxZipExtract = diGalvatecDirArx[0].GetFiles("Galvatec_arx*.*");

                /* Archivo Galvatec_arxNN, del cual se leerá su versión.*/
                FileInfo fiGalvatecArx = null;

                if (fiArxZipExtract != null)
                {
                    foreach (FileInfo fi in fiArxZipExtract)
                    {
                        // Extension compare is case-sensitive, so ".ARX" is skipped.
                        if (fi.Extension == ".arx")
                        {
                            fiGalvatecArx = fi;
                            break;
                        }
                    }
                }

                if (fiGalvatecArx == null)
                {
                    Utilities.DeleteDirectoryWithoutNotifications(strExtractDir);
                    return garviNixVersion;
                }

                /* Obtener la versión de garviNix.*/
                System.Diagnostics.FileVersionInfo fvi =
                    FileVersionInfo.GetVersionInfo(fiGalvatecArx.FullName);

                garviNixVersion.Version = fvi.FileMajorPart;
                garviNixVersion.ServicePack = fvi.FileMinorPart;
                garviNixVersion.Build = fvi.FileBuildPart;

                Utilities.DeleteDirectoryWithoutNotifications(strExtractDir);
                return garviNixVersion;
            }
            catch (Exception ex)
            {
                // After an exception the temp folder is not removed.
                ExceptionHandler.Log(ex, true);
            }

            return garviNixVersion;
        }

        #endregion

        /// <summary>
        /// Constructor privado de la clase.
        /// </summary>
        private GarviNixFilesManager()
        {
        }

        static GarviNixFilesManager()
        {
            m_Instance = new GarviNixFilesManager();
        }

        #region Public Instance Properties And Methods

        /// <summary>
        /// Contiene la instancia única y estática de la clase GarviNixFilesManager.
        /// </summary>
        public static GarviNixFilesManager Instance
        {
            get { return m_Instance; }
        }

        #region Private Instance Methods

        /// <summary>
        /// Scans subfolders starting with "ARX" and returns the highest major.minor.build found
        /// among files whose names start with the checked prefix.
        /// </summary>
        private ProductVersion ReadGarviNixVersion(
            string strGalvatecDirPath,
            ref bool bExistDifArxVersions)
        {
            bExistDifArxVersions = false;

            int iCont = 0;

            if (!Directory.Exists(strGalvatecDirPath))
            {
                return new ProductVersion();
            }

            DirectoryInfo diGalvatec = new DirectoryInfo(strGalvatecDirPath);
            DirectoryInfo[] arSubDirs = diGalvatec.GetDirectories();
            if (arSubDirs == null)
            {
                return new ProductVersion();
            }
            else if (arSubDirs.Count() == 0)
            {
                return new ProductVersion();
            }

            ProductVersion pvHighest = new ProductVersion();

            /* Determinar la Versión de garviNix*/
            Thread.CurrentThread.CurrentCulture = Culture.GlobalCultureInfo;

            try
            {
                foreach (DirectoryInfo diSubDir in arSubDirs)
                {
                    if (diSubDir == null)
                    {
                        continue;
                    }

                    if (!diSubDir.Exists)
                    {
                        continue;
                    }

                    if (diSubDir.Name.Length < 3)
                    {
                        continue;
                    }

                    if (diSubDir.Name.ToUpper(CultureInfo.InvariantCulture).Substring(0, 3) != "ARX")
                    {
                        continue;
                    }

                    FileInfo[] fiFiles = null;

                    try
                    {
                        fiFiles = diSubDir.GetFiles();
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    if (fiFiles == null)
                    {
                        continue;
                    }
                    if (fiFiles.Length == 0)
                    {
                        continue;
                    }

                    foreach (FileInfo fiFile in fiFiles)
                    {
                        if (fiFile == null)
                        {
                            continue;
                        }

                        if (!fiFile.Exists)
                        {
                            continue;
                        }

                        if (fiFile.Name.Length < 7)
                        {
                            continue;
                        }

                        if (!fiFile.Name.ToUpper(CultureInfo.InvariantCulture).StartsWith("GALVATEC_ARX"))
                        {
                            continue;
                        }

                        /* Obtener la versión del archivo ARX*/
                        System.Diagnostics.FileVersionInfo fvi =
                            System.Diagnostics.FileVersionInfo.GetVersionInfo(fiFile.FullName);

                        // Compares major, then minor, then build; equal versions change nothing.
                        if (pvHighest.Version <= fvi.FileMajorPart)
                        {
                            if (pvHighest.Version < fvi.FileMajorPart)
                            {
                                pvHighest.Version = fvi.FileMajorPart;
                                pvHighest.ServicePack = fvi.FileMinorPart;
                                pvHighest.Build = fvi.FileBuildPart;

                                // iCont counts how many times a higher version replaced the
                                // current best, capped at 2.
                                if (iCont < 2)
                                {
                                    ++iCont; //Erste Suche bei Major Version
                                }
                            }
                            else if (pvHighest.ServicePack <= fvi.FileMinorPart)
                            {
                                if (pvHighest.ServicePack < fvi.FileMinorPart)
                                {
                                    pvHighest.ServicePack = fvi.FileMinorPart;
                                    pvHighest.Build = fvi.FileBuildPart;

                                    if (iCont < 2)
                                    {
                                        ++iCont; //Zweite Suche Beim Servicepack                                        
                                    }
                                }
                                else if (pvHighest.Build < fvi.FileBuildPart)
                                {
                                    pvHighest.Build = fvi.FileBuildPart;

                                    if (iCont < 2)
                                    {
                                        ++iCont; //Zweite Suche Beim Build
                                    }
                                }
                            }
                        }
                    }
                }

                // Two or more upgrades while scanning are reported as differing ARX versions; the
                // count depends on enumeration order.
                if (iCont == 2) //Es wurden zwei Verschiedene Directories ausgerechnet
                {
                    bExistDifArxVersions = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Log(ex, true);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = Culture.LocalCultureInfo;
            }

            return pvHighest;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Obtiene la Versión mayor encontrada del producto garviNix.
        /// </summary>
        /// <param name="strGalvatecDirectory">Directorio de garviNix en donde se buscará la versión del Producto.</param>
        /// <returns>Retorna la Versión, en caso de encontrarse.</returns>
        public ProductVersion GetGarviNixVersion(string strGalvatecDirectory)
        {
            // Overload for callers that do not need the differing-version flag.
            bool bExistDifArxVersions = false;
            return ReadGarviNixVersion(strGalvatecDirectory, ref bExistDifArxVersions);
        }

        /// <summary>
        /// Obtiene la Versión mayor encontrada del producto garviNix.
        /// </summary>
        /// <param name="strGalvatecDirectory">Directorio de garviNix en donde se buscará la versión del Producto.</param>
        /// <param name="bExistDifArxVersions">Indica si existen versiones diferentes en diferentes directorios de garviNix.</param>
        /// <returns>Retorna la Versión, en caso de encontrarse.</returns>
        public ProductVersion GetGarviNixVersion(string strGalvatecDirectory, ref bool bExistDifArxVersions)
        {
            bExistDifArxVersions = false;
            return ReadGarviNixVersion(strGalvatecDirectory, ref bExistDifArxVersions);
        }

        #endregion

        #endregion
    }
}
