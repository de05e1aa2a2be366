/*
 * A shortcut's display name, file name and icon file name, filled only through its three-argument
 * constructor. A null argument is stored as null, replacing the empty default.
 */
using System;

namespace zenraVio.Shortcuts
{
    [Serializable]
    public class GalvatecShortcut //for reading shortcuts from a JSON file
    {
        public string DisplayName { get; set; } = "";
        public string FileName { get; set; } = "";
        public string IconFileName { get; set; } = "";
        public GalvatecShortcut(
            string strDisplayName,
            string strFileName,
            string strIconFileName
            )
        {
            DisplayName = strDisplayName;
            FileName = strFileName;
            IconFileName = strIconFileName;
        }
    }
}
