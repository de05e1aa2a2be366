/*
 * Holds an icon file and a reference file path as a simple pair: the constructor stores both as
 * given and the properties read or replace them with no checks, so either can be null.
 */
using System;
using System.IO;
using System.Security.Permissions;

using WshShell = IWshRuntimeLibrary.WshShell; 

namespace zenraVio.Applications
{
    public class GalvatecShortcut
    {
        private FileInfo m_fiIcon;
        public FileInfo Icon
        {
            get { return m_fiIcon; }
            set { m_fiIcon = value; }
        }

        private String m_strReferenceFile = "";
        public String ReferenceFile
        {
            get { return m_strReferenceFile; }
            set { m_strReferenceFile = value; }
        }

        public GalvatecShortcut(System.IO.FileInfo fiIcon, String strReferenceFile)
        {
            m_fiIcon = fiIcon;
            m_strReferenceFile = strReferenceFile;
        }
    }
}
