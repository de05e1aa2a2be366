// Stand-in for the COM interop assembly IWshRuntimeLibrary (Windows Script Host shortcuts). The
// shortcut is kept as a small text file (one "Name=value" line per property) instead of a Windows
// .lnk file, so that code creating and reading shortcuts runs off Windows.
using System.Collections.Generic;
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string FullName { get; }
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        string WorkingDirectory { get; set; }
        void Save();
    }

    public class WshShell
    {
        /// <summary>
        /// Opens the shortcut file when it exists, else a new shortcut that Save writes there.
        /// </summary>
        public object CreateShortcut(string PathLink)
        {
            return new ShortcutFile(PathLink);
        }
    }

    internal class ShortcutFile : IWshShortcut
    {
        private readonly Dictionary<string, string> m_dicValues = new Dictionary<string, string>();

        public ShortcutFile(string strPath)
        {
            FullName = strPath;
            if (!File.Exists(strPath))
                return;

            foreach (string strLine in File.ReadAllLines(strPath))
            {
                int iPos = strLine.IndexOf('=');
                if (iPos > 0)
                    m_dicValues[strLine.Substring(0, iPos)] = strLine.Substring(iPos + 1);
            }
        }

        private string Get(string strName)
        {
            string strValue;
            return m_dicValues.TryGetValue(strName, out strValue) ? strValue : "";
        }

        public string FullName { get; private set; }
        public string TargetPath { get { return Get("TargetPath"); } set { m_dicValues["TargetPath"] = value ?? ""; } }
        public string Arguments { get { return Get("Arguments"); } set { m_dicValues["Arguments"] = value ?? ""; } }
        public string Description { get { return Get("Description"); } set { m_dicValues["Description"] = value ?? ""; } }
        public string IconLocation { get { return Get("IconLocation"); } set { m_dicValues["IconLocation"] = value ?? ""; } }
        public string WorkingDirectory { get { return Get("WorkingDirectory"); } set { m_dicValues["WorkingDirectory"] = value ?? ""; } }

        public void Save()
        {
            List<string> lstLines = new List<string>();
            foreach (KeyValuePair<string, string> kv in m_dicValues)
                lstLines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(FullName, lstLines);
        }
    }
}
