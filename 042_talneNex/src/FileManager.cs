using System;
using System.Windows.Forms;
using System.Collections;

//Others
using zenraVio;

namespace talneNex
{
	/// <summary>
	/// Singleton listing the zip files treated as independent. The list is filled once, in the
	/// static constructor.
	/// </summary>
	public class FileManager
	{
		private ArrayList m_arIndependetZipFiles;
		private static FileManager m_Instance;//singleton
		/// <summary>
		/// The setter allows the singleton to be replaced. Code holding the old instance keeps its
		/// own list.
		/// </summary>
		public static FileManager Instance { get { return FileManager.m_Instance; } set { FileManager.m_Instance = value; } }
		public ArrayList IndependentZipFiles { get { return m_arIndependetZipFiles; } }

		/// <summary>
		/// Constructor Private.
		/// </summary>
		private FileManager()
		{
		}

		/// <summary>
		/// Constructor static.
		/// </summary>
		static FileManager()
		{
			m_Instance = new FileManager();
			m_Instance.m_arIndependetZipFiles = new ArrayList();
			m_Instance.FillIndependentZipFilesList();
		}

		/// <summary>
		/// Rellenar el array de ficheros zip independientes.
		/// </summary>
		private void FillIndependentZipFilesList()
		{
            m_arIndependetZipFiles.Add("Galvatec_Help.zip");
			m_arIndependetZipFiles.Add("Galvatec_Help_de.zip");
            m_arIndependetZipFiles.Add("Galvatec_Help_en.zip");
            m_arIndependetZipFiles.Add("Galvatec_Help_tsl.zip");
            m_arIndependetZipFiles.Add("Galvatec_Backup.zip");
            // The last entry comes from CDownloadLocationManager at first use of this class and is not read
            // again.
            m_arIndependetZipFiles.Add(CDownloadLocationManager.Instance.garviNixSetup);
        }

        /// <summary>
		/// Controla si el fichero zip está definido como independiente.
		/// </summary>
		/// <param name="strZipFileName">nombre del fichero zip.</param>
		/// <returns>true si está definido.</returns>
		public bool IsIndependentZipFile(string strZipFileName)
		{
			//Recorrer el array de ficheros zip independientes.
			foreach (string strIndependentZipFile in m_arIndependetZipFiles)
			{
                // Matching ignores case, using invariant upper-casing. strZipFileName must not be
                // null, because the list always has entries and ToUpper is called on the argument.
                if (strIndependentZipFile.ToUpper(System.Globalization.CultureInfo.InvariantCulture).CompareTo(strZipFileName.ToUpper(System.Globalization.CultureInfo.InvariantCulture)) == 0)
                {
                    return true;
                }
			}
			return false;
		}
	}
}
