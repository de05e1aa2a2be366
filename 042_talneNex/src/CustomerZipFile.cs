using System;
using zenraVio.Applications;
using zenraVio.Files;

namespace talneNex
{
    /// <summary>
    /// A customer file of the license offered in the download list like a product zip file.
    /// </summary>
    public class CustomerZipFile : ZipFile
    {
        public CustomerFile CustomerFileAssociated { get; }

        public CustomerZipFile(CustomerFile cf, int iZipFileId, string strName, DateTime dtModifiedDate, string strAcadVersion,
            ZipType zipType, double dFileSizeInKB, ZipFileType zipFileType, string strZipDirectoryName)
            : base(iZipFileId, strName, dtModifiedDate, strAcadVersion, zipType, dFileSizeInKB, false, strZipDirectoryName)
        {
            CustomerFileAssociated = cf;
            ZipFileTypeAssociated = zipFileType;
        }
    }
}
