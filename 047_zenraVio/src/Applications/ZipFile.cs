/*
 * Describes a zip file record whose values live in a PropertyBag under fixed string keys, with the
 * private fields acting only as caches. Every field except the bag is NonSerialized, so
 * serialization carries the bag alone. The property getters read the bag again, refresh their
 * cache, and fall back to a default when the key is missing or the value has the wrong type. The
 * setters write to both the cache and the bag, which is why the constructors create the bag before
 * assigning any property. ZipFileAndProcessLink pairs such a record with a ProcessInfo.
 */
using System;
using zenraVio.Persistence;
using zenraVio.Diagnostics;

namespace zenraVio.Applications
{
    [Serializable]
    public class ZipFile
    {
        [NonSerialized]
        private String m_strName = "";
        [NonSerialized]
        private String m_strAcadVersion = "";
        [NonSerialized]
        private String m_strZipDirectoryName = "";
        /// <summary>
        /// Convert.ToDateTime on a null string returns DateTime.MinValue, which is what
        /// ModifiedDate returns when the bag holds no usable date.
        /// </summary>
        [NonSerialized]
        private DateTime m_dtModifiedDate = Convert.ToDateTime((string)null);
        [NonSerialized]
        private int m_iZipFileId = 0;
        [NonSerialized]
        private bool m_bIncludeFilesToInstall = false;
        [NonSerialized]
        private ZipFileType m_ZipFileType = null;
        [NonSerialized]
        private ZipType m_zipType = ZipType.Unknown;
        [NonSerialized]
        private long m_lFileSize = 0L;
        private PropertyBag m_PropertyBag;

        /// <summary>
        /// The ValueType test lets any boxed value type through, but the int unboxing succeeds only
        /// when the stored value is exactly an int; the setter always stores one.
        /// </summary>
        public int ZipFileId { get { if (!Properties.ContainsProperty("ZipFile Id")) { return 0; } if (Properties["ZipFile Id"].Value is System.ValueType) { m_iZipFileId = (int)Properties["ZipFile Id"].Value; return m_iZipFileId; } return 0; } set { m_iZipFileId = value; Properties["ZipFile Id"].Value = m_iZipFileId; } }
        /// <summary>
        /// The as cast gives null rather than an empty string when the stored value is not a
        /// string.
        /// </summary>
        public String Name { get { if (!Properties.ContainsProperty("ZipFile Name")) { return ""; } m_strName = (Properties["ZipFile Name"].Value as String); return m_strName; } set { m_strName = value; Properties["ZipFile Name"].Value = m_strName; } }
        public DateTime ModifiedDate { get { if (!Properties.ContainsProperty("Modified Date")) { return m_dtModifiedDate; } if (!(Properties["Modified Date"].Value is DateTime)) { return m_dtModifiedDate; } m_dtModifiedDate = (DateTime)Properties["Modified Date"].Value; return m_dtModifiedDate; } set { m_dtModifiedDate = value; Properties["Modified Date"].Value = m_dtModifiedDate; } }
        public String GetModifiedDateInEnglishFormat { get { return DateManager.GetStringFromDate(ModifiedDate); } }
        public String AcadVersion { get { if (!Properties.ContainsProperty("Acad Version")) { return ""; } m_strAcadVersion = (Properties["Acad Version"].Value as String); return m_strAcadVersion; } set { m_strAcadVersion = value; Properties["Acad Version"].Value = m_strAcadVersion; } }
        public bool IncludeFilesToInstall { get { if (!Properties.ContainsProperty("Include Files To Install")) { return false; } if (Properties["Include Files To Install"].Value is bool) { m_bIncludeFilesToInstall = (bool)Properties["Include Files To Install"].Value; return m_bIncludeFilesToInstall; } return false; } set { m_bIncludeFilesToInstall = value; Properties["Include Files To Install"].Value = m_bIncludeFilesToInstall; } }
        public String ZipDirectoryName { get { if (!Properties.ContainsProperty("Zip Directory Name")) { return ""; } if (Properties["Zip Directory Name"].Value is string) { m_strZipDirectoryName = (string)Properties["Zip Directory Name"].Value; return m_strZipDirectoryName; } return ""; } set { m_strZipDirectoryName = value; Properties["Zip Directory Name"].Value = m_strZipDirectoryName; } }
        /// <summary>
        /// Missing keys and values of another type both read as ZipType.Unknown.
        /// </summary>
        public ZipType ZipTypeAssociated { get { if (!Properties.ContainsProperty("Zip Type Associated")) { return ZipType.Unknown; } if (!(Properties["Zip Type Associated"].Value is ZipType)) { return ZipType.Unknown; } m_zipType = (ZipType)Properties["Zip Type Associated"].Value; return m_zipType; } set { m_zipType = value; Properties["Zip Type Associated"].Value = m_zipType; } }
        public ZipFileType ZipFileTypeAssociated { get { if (!Properties.ContainsProperty("Zip File Type Associated")) { return null; } if (!(Properties["Zip File Type Associated"].Value is ZipFileType)) { return null; } m_ZipFileType = (ZipFileType)Properties["Zip File Type Associated"].Value; return m_ZipFileType; } set { m_ZipFileType = value; Properties["Zip File Type Associated"].Value = m_ZipFileType; } }
        /// <summary>
        /// Rounds up and never reports less than 1. Example: 1500 bytes is about 1.46 KB and gives
        /// 2, 0 bytes gives 0 and is bumped to 1, and 2048 bytes gives exactly 2.
        /// </summary>
        public long FileSizeInKBRounded { get { long kbRounded = (long)Math.Ceiling(this.FileSizeInKB); if (kbRounded == 0) { kbRounded++; }; return kbRounded; } }
        /// <summary>
        /// The setter truncates toward zero when converting to bytes. Example: 1.5 KB stores 1536
        /// bytes, and 0.0005 KB stores 0.
        /// </summary>
        public double FileSizeInKB { get { return this.FileSizeInBytes / 1024.0; } set { this.FileSizeInBytes = (long)(value * 1024); } }
        /// <summary>
        /// As with ZipFileId, the long unboxing needs the stored value to be a boxed long; the
        /// setter always stores one.
        /// </summary>
        public long FileSizeInBytes { get { if (!Properties.ContainsProperty("File Size")) { return 0L; } if (!(Properties["File Size"].Value is ValueType)) { return 0L; } m_lFileSize = (long)Properties["File Size"].Value; return m_lFileSize; } set { m_lFileSize = value; Properties["File Size"].Value = m_lFileSize; } }
        public PropertyBag Properties { get { return m_PropertyBag; } }

        /// <summary>
        /// The bag must exist before the assignments below, because each setter writes into
        /// Properties. The Unknown type and a zero size are written explicitly rather than left to
        /// the getter defaults.
        /// </summary>
        public ZipFile(int iZipFileId, String strName, DateTime dtModifiedDate, String strAcadVersion)
        {
            m_PropertyBag = new PropertyBag(this);
            ZipFileId = iZipFileId;
            Name = strName;
            ModifiedDate = dtModifiedDate;
            AcadVersion = strAcadVersion;
            ZipTypeAssociated = ZipType.Unknown;
            FileSizeInBytes = 0L;
        }

        private ZipFile(int iZipFileId, String strName, DateTime dtModifiedDate, String strAcadVersion, ZipType zipType)
            : this(iZipFileId, strName, dtModifiedDate, strAcadVersion)
        {
            ZipTypeAssociated = zipType;
        }

        /// <summary>
        /// Chains through the private constructor for the type, then overwrites the zero size set
        /// there with the given kilobytes, converted to bytes and truncated.
        /// </summary>
        public ZipFile(int iZipFileId, String strName, DateTime dtModifiedDate, String strAcadVersion,
                       ZipType zipType, double dFileSizeInKB, bool bIncludeFilesToInstall, String strZipDirectoryName)
            : this(iZipFileId, strName, dtModifiedDate, strAcadVersion, zipType)
        {
            FileSizeInKB = dFileSizeInKB;
            IncludeFilesToInstall = bIncludeFilesToInstall;
            ZipDirectoryName = strZipDirectoryName;
        }

        public ZipFile(int iZipFileId, string strName, DateTime dtModifiedDate, string strAcadVersion,
                       ZipType zipType, long lFileSizeInBytes)
            : this(iZipFileId, strName, dtModifiedDate, strAcadVersion, zipType)
        {
            FileSizeInBytes = lFileSizeInBytes;
        }

        public ZipFile(int iZipFileId, string strName, DateTime dtModifiedDate, string strAcadVersion,
                       ZipType zipType, long lFileSizeInBytes, ZipFileType zipFileType, bool bIncludeFilesToInstall, String strZipDirectoryName)
            : this(iZipFileId, strName, dtModifiedDate, strAcadVersion, zipType, lFileSizeInBytes)
        {
            ZipFileTypeAssociated = zipFileType;
            IncludeFilesToInstall = bIncludeFilesToInstall;
            ZipDirectoryName = strZipDirectoryName;
        }

        /// <summary>
        /// Maps the associated ZipFileType's Type string to ZipFileTypeList, giving UNKNOWN when
        /// there is no type, the Type is empty, or the text does not parse. Enum.TryParse here is
        /// case-sensitive and also accepts numeric strings.
        /// </summary>
        public ZipFileTypeList GetZipFileType()
        {
            // Refreshes the cached field from the bag before reading it, so the result also holds
            // after deserialization.
            m_ZipFileType = ZipFileTypeAssociated;
            if (m_ZipFileType == null || String.IsNullOrEmpty(m_ZipFileType.Type))
            {
                return ZipFileTypeList.UNKNOWN;
            }

            ZipFileTypeList zipFileTypeList;
            if (!Enum.TryParse(m_ZipFileType.Type, out zipFileTypeList))
            {
                return ZipFileTypeList.UNKNOWN;
            }

            return zipFileTypeList;
        }
    }

    [Serializable]
    public class ZipFileAndProcessLink
    {
        /// <summary>
        /// Both references are plain fields with no checks, so either may be null; unlike ZipFile's
        /// caches, they are serialized.
        /// </summary>
        private ZipFile m_ZipFile = null;
        private ProcessInfo m_ProcessInfo = null;

        public ZipFile ZipFileAssociated { get { return m_ZipFile; } set { m_ZipFile = value; } }
        public ProcessInfo ProcessInfoAssociated { get { return m_ProcessInfo; } set { m_ProcessInfo = value; } }

        public ZipFileAndProcessLink()
        {
        }

        public ZipFileAndProcessLink(ZipFile zipFile, ProcessInfo processInfo)
        {
            m_ZipFile = zipFile;
            m_ProcessInfo = processInfo;
        }
    }
}
