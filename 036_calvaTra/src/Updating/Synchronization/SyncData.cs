using garviNix.cysaRel;
using System.IO;
using zenraVio;

namespace calvaTra.Updating.Synchronization
{
    /// <summary>
    /// What a synchronization of product files works on: the product, the direction and the two
    /// folders. The local folder is the product's installation folder, or a folder given for debugging.
    /// </summary>
    public class SyncData
    {
        public AppInfo AppInfo { get; set; }
        public SyncMode SyncMode { get; set; } = SyncMode.Unknown;
        public string SourceDirPath { get; set; } = "";
        public string TargetDirPath { get; set; } = "";
        public string DirPathForDebug { get; set; } = "";

        public bool ExistsSourceDirPath { get { return Directory.Exists(SourceDirPath); } }
        public bool ExistsTargetDirPath { get { return Directory.Exists(TargetDirPath); } }

        public void SetSourceDirPathFromDebugOrAppInfo()
        {
            SourceDirPath = GetDirPathFromDebugOrAppInfo();
        }

        public void SetTargetDirPathFromDebugOrAppInfo()
        {
            TargetDirPath = GetDirPathFromDebugOrAppInfo();
        }

        private string GetDirPathFromDebugOrAppInfo()
        {
            if (!string.IsNullOrEmpty(DirPathForDebug))
                return DirPathForDebug;

            if (AppInfo == null)
                return "";

            return GalvatecIO.GetProductInstallationPath(AppInfo.ProductName);
        }
    }
}
