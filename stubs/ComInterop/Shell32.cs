// Stand-in for the COM interop assembly Shell32 (Shell folder items and shortcut links). Links
// are read from the shortcut files that the IWshRuntimeLibrary stand-in writes.
using System.IO;

namespace Shell32
{
    public class ShellClass
    {
        public Folder NameSpace(object vDir)
        {
            string strDir = vDir == null ? "" : vDir.ToString();
            return Directory.Exists(strDir) ? new Folder(strDir) : null;
        }
    }

    public class Folder
    {
        private readonly string m_strPath;

        internal Folder(string strPath)
        {
            m_strPath = strPath;
        }

        public FolderItems Items()
        {
            return new FolderItems(m_strPath);
        }
    }

    public class FolderItems
    {
        private readonly string m_strPath;

        internal FolderItems(string strPath)
        {
            m_strPath = strPath;
        }

        public FolderItem Item(object index)
        {
            string strItemPath = Path.Combine(m_strPath, index == null ? "" : index.ToString());
            return File.Exists(strItemPath) || Directory.Exists(strItemPath) ? new FolderItem(strItemPath) : null;
        }
    }

    public class FolderItem
    {
        private readonly string m_strPath;

        internal FolderItem(string strPath)
        {
            m_strPath = strPath;
        }

        public string Path { get { return m_strPath; } }

        public object GetLink
        {
            get { return new ShellLinkObject(m_strPath); }
        }
    }

    public class ShellLinkObject
    {
        private readonly IWshRuntimeLibrary.IWshShortcut m_Shortcut;

        internal ShellLinkObject(string strLinkPath)
        {
            m_Shortcut = (IWshRuntimeLibrary.IWshShortcut)new IWshRuntimeLibrary.WshShell().CreateShortcut(strLinkPath);
        }

        /// <summary>
        /// Changes stay in memory: unlike Shell32's ShellLinkObject, this one has no Save to write
        /// them to the file.
        /// </summary>
        public string Path { get { return m_Shortcut.TargetPath; } set { m_Shortcut.TargetPath = value; } }

        public string Arguments { get { return m_Shortcut.Arguments; } set { m_Shortcut.Arguments = value; } }
    }
}
