/*
 * Loads an XML file once, in the constructor, into a flat dictionary that maps each child element
 * name of the root to its trimmed text. A missing or unparsable file leaves Entries empty, because
 * the constructor discards the message from ReadSettings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace zenraVio.Xml
{
    public class Settings
    {
        private Dictionary<string, string> m_dicEntries = new Dictionary<string, string>();
        public Dictionary<string, string> Entries
        {
            get { return m_dicEntries; }
        }

        #region class members

        private string m_strSettingsXmlFilePath = "";
        private string SettingXmlFilePath
        {
            get { return m_strSettingsXmlFilePath; }
            set { m_strSettingsXmlFilePath = value; }
        }


        #endregion

        #region Constructors
        public Settings(string strSettingsXmlFilePath)
        {
            m_strSettingsXmlFilePath = strSettingsXmlFilePath;
            string strReturnMessage = "";
            ReadSettings(ref strReturnMessage);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Reads only the direct children of the root. A child is skipped when it has no children
        /// or its first child has no value, as with nested elements, and the first occurrence of a
        /// name wins. Example: &lt;r&gt;&lt;A&gt; x
        /// &lt;/A&gt;&lt;A&gt;y&lt;/A&gt;&lt;B&gt;&lt;C&gt;z&lt;/C&gt;&lt;/B&gt;&lt;/r&gt; gives
        /// only A = x.
        /// </summary>
        private void ReadElements(XmlDocument xmlDoc, ref Dictionary<string, string> dicEntries)
        {
            if (xmlDoc == null)
                return;
            if (dicEntries == null)
                dicEntries = new Dictionary<string, string>();
            if (xmlDoc.DocumentElement == null)
                return;
            if (!xmlDoc.DocumentElement.HasChildNodes)
                return;
            if (!xmlDoc.DocumentElement.HasChildNodes)
                return;

            XmlNodeList xmlNodes = xmlDoc.DocumentElement.ChildNodes;
            string strValue = "";
            // iterate the ChildNodes
            foreach (XmlNode node in xmlNodes)
            {
                if (node == null)
                    continue;
                if (!node.HasChildNodes)
                    continue;
                if (string.IsNullOrEmpty(node.ChildNodes[0].Value))
                    continue;
                strValue = node.ChildNodes[0].Value.Trim();
                if (dicEntries.ContainsKey(node.Name))
                    continue;
                dicEntries.Add(node.Name, strValue);
            }
        }

        private bool ReadSettings(ref string strReturnMsg)
        {
            strReturnMsg = "";

            // if the file has not been found, we exist with false
            if (!System.IO.File.Exists(SettingXmlFilePath))
            {
                strReturnMsg = string.Format("The {0} File has not been found.", SettingXmlFilePath);
                return false;
            }

            XmlDocument xmlConnections = new XmlDocument();
            try
            {
                // Load throws for malformed XML or an unreadable file, and both cases are reported
                // through strReturnMsg with false.
                xmlConnections.Load(SettingXmlFilePath);
            }
            catch (Exception e)
            {
                strReturnMsg = string.Format("The {0} File is not a valid Xml file\nException = " + e.Message, SettingXmlFilePath);
                return false;
            }

            // Fills m_dicEntries, the same dictionary Entries returns, so callers see the values
            // after construction.
            ReadElements(xmlConnections, ref m_dicEntries);

            return true;
        }
        #endregion
    }
}
