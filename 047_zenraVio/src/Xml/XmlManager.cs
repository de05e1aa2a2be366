/*
 * Singleton with one operation: rewrite the text of every element with a given tag name in an XML
 * file, then save the file. SetElementValue checks the path and extension, loads and edits the
 * document in memory, and reports problems through strReturnMsg with false.
 */
using System;
using System.Xml;

namespace zenraVio.Xml
{
    public class XmlManager
    {
        private static XmlManager m_Instance = null;

        public static XmlManager Instance
        {
            get { return m_Instance; }
        }

        #region Constructor
        private XmlManager()
        {
        }

        static XmlManager()
        {
            m_Instance = new XmlManager();
        }
        #endregion

        #region Public Methods
        public bool SetElementValue(string strXmlFilePath, string strElementName, string strValue, ref string strReturnMsg)
        {
            if (!System.IO.File.Exists(strXmlFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|There is no the '{0}' Xml File|"), strXmlFilePath);
                return false;
            }

            System.IO.FileInfo fiXmlFile = new System.IO.FileInfo(strXmlFilePath);
            // The extension check ignores case, so .xml and .XML both pass.
            if (fiXmlFile.Extension.ToUpperInvariant() != ".XML")
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' File is no a Xml File|"), strXmlFilePath);
                return false;
            }

            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                string strConnection = System.IO.File.ReadAllText(strXmlFilePath);
                xmlDoc.LoadXml(strConnection);
            }
            catch (System.Exception ex)
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' Xml File could not be loaded|"), strXmlFilePath) + "\n\n" + Utilities.GetExceptionMsg(ex);
                return false;
            }

            // GetElementsByTagName matches elements at any depth. With no match, the method
            // returns true without saving and leaves strReturnMsg untouched.
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName(strElementName);
            if (xmlNodeList == null)
                return true;

            if (xmlNodeList.Count == 0)
                return true;

            foreach (XmlNode node in xmlNodeList)
            {
                if (node == null)
                    continue;

                if (node.ChildNodes == null)
                    continue;

                // Only elements with exactly one plain text child are changed. Empty elements such
                // as <A/>, and elements with CDATA or nested children, keep their content.
                if (node.ChildNodes.Count != 1)
                    continue;

                System.Type type = node.FirstChild.GetType();
                if (type.ToString() != "System.Xml.XmlText")
                    continue;

                node.FirstChild.Value = strValue;
            }

            try
            {
                // Reached whenever at least one element matched the name, even if none had a
                // single text child, so the file may be saved without value changes.
                xmlDoc.Save(strXmlFilePath);
                return true;
            }
            catch (System.Exception ex)
            {
                strReturnMsg = string.Format(Translator.TM("|The changes to the '{0}' Xml File could not be saved|"), strXmlFilePath) + "\n\n" + Utilities.GetExceptionMsg(ex);
                return false;
            }
        }

        #endregion
    }

}
