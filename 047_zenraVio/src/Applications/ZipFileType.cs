using System;
using System.Collections.Generic;
using System.Data;
using zenraVio.DataBase;

namespace zenraVio.Applications
{
    /// <summary>
    /// A zip file type of table GALVATEC_ZIP_FILE_TYPE (its Type is a ZipFileTypeList name).
    /// The table is read once, on first use of ZipFileTypes.
    /// </summary>
    [Serializable]
    public class ZipFileType
    {
        private static Dictionary<int, ZipFileType> m_dicZipFileTypes;

        public ZipFileType() { }

        public ZipFileType(int iId, string strType)
        {
            Id = iId;
            Type = strType;
        }

        public int Id { get; set; }

        public string Type { get; set; }

        public override string ToString()
        {
            return Type;
        }

        /// <summary>
        /// The zip file types by id; empty when the table cannot be read.
        /// </summary>
        public static Dictionary<int, ZipFileType> ZipFileTypes
        {
            get
            {
                if (m_dicZipFileTypes == null)
                    m_dicZipFileTypes = LoadZipFileTypes();
                return m_dicZipFileTypes;
            }
        }

        /// <summary>
        /// The types a user may choose to update on their own.
        /// </summary>
        public static Dictionary<int, ZipFileType> ZipFileTypesAllowedToBeUpdatedAlone
        {
            get { return ZipFileTypes; }
        }

        private static Dictionary<int, ZipFileType> LoadZipFileTypes()
        {
            Dictionary<int, ZipFileType> dicZipFileTypes = new Dictionary<int, ZipFileType>();
            DataSet ds = GALVATECUserFPWeb.Instance.ExecuteQueryDS(ZipFileTypeManager.Instance.GetZipFileTypesSqlSentence(), true);
            if (ds == null || ds.Tables.Count == 0)
                return dicZipFileTypes;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                int iId;
                if (!int.TryParse(dr["ZFT_ID"].ToString(), out iId) || dicZipFileTypes.ContainsKey(iId))
                    continue;

                dicZipFileTypes.Add(iId, new ZipFileType(iId, dr["ZFT_TYPE"].ToString()));
            }
            return dicZipFileTypes;
        }
    }
}
