using System;
using System.Xml.Serialization;

namespace zenraVio
{
    /// <summary>
    /// Clase que almacena información de un archivo obtenido vía SOAP.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(galvatecWebFile))] //Se agrega esta línea, de lo contrario no se genera el WSDL.
    public class WebFile : IComparable
    {
        #region Properties

        private string m_strFileName = "";

        /// <summary>
        /// Nombre del archivo.
        /// </summary>
        public string FileName
        {
            get { return m_strFileName; }
            set { m_strFileName = value; }
        }

        private string m_strFileDisplayName = "";

        /// <summary>
        /// Nombre del archivo a mostrar.
        /// </summary>
        public string FileDisplayName
        {
            get { return m_strFileDisplayName; }
            set { m_strFileDisplayName = value; }
        }

        private string m_strDescription = "";

        /// <summary>
        /// Descripción del archivo.
        /// </summary>
        public string Description
        {
            get { return m_strDescription; }
            set { m_strDescription = value; }
        }

        /// <summary>
        /// Convert.ToDateTime(null) gives DateTime.MinValue.
        /// </summary>
        private System.DateTime m_dtLastModifyDate = Convert.ToDateTime((string)null);

        /// <summary>
        /// Fecha de la última modificación del archivo.
        /// </summary>
        public DateTime LastModifyDate
        {
            get { return m_dtLastModifyDate; }
            set { m_dtLastModifyDate = value; }
        }

        private double m_dSize;

        /// <summary>
        /// Tamaño del archivo en Bytes.
        /// </summary>
        public double Size
        {
            get { return m_dSize; }
            set { m_dSize = value; }
        }

        /// <summary>
        /// Tamaño del archivo en Kilobytes.
        /// </summary>
        public double SizeInKB
        {
            get
            {
                //KB = Bytes/1024
                return Math.Round((m_dSize / 1024), 2);
            }
        }

        /// <summary>
        /// Tamaño del archivo en Megabytes.
        /// </summary>
        public double SizeInMB
        {
            get
            {
                //MB = Bytes / (1024 ^ 2)
                return Math.Round((m_dSize / Files.FileTools.Mb), 2);
            }
        }

        private WebFolder m_wfOwner;

        /// <summary>
        /// Instancia del objeto WebFolder que contiene al archivo.
        /// </summary>
        public WebFolder WebFolderOwner
        {
            get { return m_wfOwner; }
            set { m_wfOwner = value; }
        }

        /// <summary>
        /// Obtiene el HTTP Path actual del archivo.
        /// </summary>
        public string HTTPPath
        {
            get
            {
                // Throws NullReferenceException when the file has no owner folder, as with the
                // parameterless constructor.
                if (m_wfOwner.HTTPPath.EndsWith("/"))
                {
                    return m_wfOwner.HTTPPath + m_strFileName;
                }
                else
                {
                    return m_wfOwner.HTTPPath + "/" + m_strFileName;
                }
            }
        }

        /// <summary>
        /// Obtiene la extensión del archivo.
        /// </summary>
        public string Extension
        {
            get
            {
                string strFileName = m_strFileName;
                // The last dot wins: "a.tar.gz" yields ".gz"; the dot is included.
                int iFileDotPos = strFileName.LastIndexOf(".");

                if (iFileDotPos < 0)
                {
                    return "";
                }

                // LastIndexOf never returns an index at or past the length, so this branch is not
                // reached.
                if (strFileName.Length <= iFileDotPos)
                {
                    return "";
                }

                strFileName = strFileName.Substring(iFileDotPos);

                return strFileName;
            }
        }

        private WebPage m_WebPage;

        /// <summary>
        /// Obtiene el Archivo en un objeto de tipo WebPage.
        /// </summary>
        public WebPage WebPageAssociated
        {
            get
            {
                if (m_WebPage == null)
                {
                    // The WebPage is created once and its Uri refreshed on each read so it follows
                    // changes to the owner or name.
                    m_WebPage = new WebPage(this.HTTPPath);
                }
                else
                {
                    m_WebPage.Uri = this.HTTPPath;
                }

                return m_WebPage;
            }
        }
        #endregion

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        public WebFile()
        {
        }

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="wf">WebFolder contenedor del archivo.</param>
        /// <param name="strFileName">Nombre del archivo.</param>
        public WebFile(WebFolder wf, string strFileName)
        {
            m_wfOwner = wf;
            m_strFileName = strFileName;
            m_strFileDisplayName = strFileName;
        }

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="wf">WebFolder contenedor del archivo.</param>
        /// <param name="strFileName">Nombre del archivo.</param>
        /// <param name="strFileDisplayName">Nombre del archivo a mostrar.</param>
        /// <param name="strDescription">Descripción del archivo.</param>
        public WebFile(WebFolder wf, string strFileName, string strFileDisplayName, string strDescription) : this(wf, strFileName)
        {
            m_strFileDisplayName = strFileDisplayName;
            m_strDescription = strDescription;
        }

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="wf">WebFolder contenedor del archivo.</param>
        /// <param name="strFileName">Nombre del archivo.</param>
        /// <param name="strFileDisplayName">Nombre del archivo a mostrar.</param>
        /// <param name="strDescription">Descripción del archivo.</param>
        /// <param name="dtLastModifyDate">Fecha de la última modificación del archivo.</param>
        /// <param name="dSize">Tamaño del archivo en Bytes.</param>
        public WebFile(WebFolder wf, string strFileName, string strFileDisplayName, string strDescription, DateTime dtLastModifyDate, double dSize) : this(wf, strFileName, strFileDisplayName, strDescription)
        {
            m_dtLastModifyDate = dtLastModifyDate;
            m_dSize = dSize;
        }

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="webFile">Objeto de tipo WebFile.</param>
        public WebFile(WebFile webFile)
            : this(webFile.WebFolderOwner, webFile.FileName,
            webFile.FileDisplayName, webFile.Description,
            webFile.LastModifyDate, webFile.Size)
        {
        }

        /// <summary>
        /// Orders by HTTPPath with culture-sensitive comparison; throws InvalidCastException for
        /// non-WebFile arguments and NullReferenceException for null.
        /// </summary>
        public int CompareTo(object obj)
        {
            WebFile objWF = (WebFile)obj;

            if (String.Compare(this.HTTPPath, objWF.HTTPPath) < 0)
            {
                return -1;
            }
            else if (String.Compare(this.HTTPPath, objWF.HTTPPath) == 0)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }
}
