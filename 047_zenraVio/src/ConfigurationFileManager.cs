/*
 * Reads and writes key/value pairs stored as add elements under /configuration/appSettings in an
 * XML file, through one shared instance. Each public method checks that an existing file ends in
 * ".xml", loads it into an XmlDocument, finds the add element by its key attribute with
 * GetAppSettingNode, and then reads or changes it. Only SetAppSetting creates a missing file, as
 * an empty appSettings skeleton, and saves the document back. Failures while loading or editing
 * come back as text in the ref result string, which is reset to empty at the start of each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace zenraVio
{
    public class ConfigurationFileManager
    {
        ConfigurationFileManager()
        {
        }

        /// <summary>
        /// The constructor is private, so this property holds the only instance; the class has no
        /// fields, so calls share no state.
        /// </summary>
        public static ConfigurationFileManager Instance { get; private set; } = new ConfigurationFileManager();

        /// <summary>
        /// Returns the zero-based position of the first node whose LocalName equals the name, or -1
        /// if none does. Every node type is counted, so the index matches ChildNodes of the same
        /// parent: children [comment, appSettings] with "appSettings" give 1.
        /// </summary>
        int GetChildNodeIdx(XmlNodeList xmlNodeList, string strXmlNode)
        {
            int iChildNodeIdx = -1;
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                iChildNodeIdx++;

                // look for the node
				if (xmlNode.LocalName == strXmlNode)
                {
                    return iChildNodeIdx;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the first add element whose key attribute equals strKey exactly, case included,
        /// or null when none matches. A null key is compared as the empty string.
        /// </summary>
        XmlNode GetAppSettingNode(XmlDocument xmlConfig, string strKey)
        {
            string strKeyToFind = strKey ?? "";

            foreach (XmlNode xmlNode in xmlConfig.SelectNodes("/configuration/appSettings/add[@key]"))
            {
                if (xmlNode.Attributes["key"].Value == strKeyToFind)
                {
                    return xmlNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Only the extension is tested, and case-sensitively, so "settings.XML" is rejected here;
        /// malformed content is not detected until Load throws.
        /// </summary>
        bool IsXmlConfigFileValid(string strFilePath, ref string strReturn)
        {
            strReturn = "";

            FileInfo fiConfig = new FileInfo(strFilePath);

            // Check file extension
            if (fiConfig.Extension != ".xml")
            {
                strReturn = "The file: " + strFilePath + " is not an xml file.";

                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes a declaration and an empty configuration/appSettings pair, the minimum
        /// SetAppSetting needs before it appends a key. The FileStream creates the file, or
        /// truncates an existing one to zero length, before Save writes to that path.
        /// </summary>
        bool CreateXmlConfigFile(string strFilePath)
        {
            XmlDocument xmlConfig = new XmlDocument();

            // Create the declaration of the document
            XmlNode nodeDeclaration = xmlConfig.CreateNode(XmlNodeType.XmlDeclaration, "Test", "");

            xmlConfig.AppendChild(nodeDeclaration);

            // Create elements
            XmlElement nodeConfiguration = xmlConfig.CreateElement("configuration");

            xmlConfig.AppendChild(nodeConfiguration);

            // Create elements
            XmlElement nodeAppSettings = xmlConfig.CreateElement("appSettings");

            xmlConfig.DocumentElement.AppendChild(nodeAppSettings);

            // Create an empty file
            FileStream fsFile = new FileStream(strFilePath, FileMode.Create, FileAccess.Write);

            fsFile.Close();

            xmlConfig.Save(strFilePath);

            return true;
        }

        /// <summary>
        /// A missing file is created without the extension check. An existing key has its value
        /// attribute overwritten; otherwise a new add element with key and value attributes is
        /// appended inside appSettings. Returns true once the document is saved; on false,
        /// strResult holds the reason.
        /// </summary>
        public bool SetAppSetting(string strXmlConfigFilePath, string strKey, string strValue, ref string strResult)
        {
            strResult = "";
            // Verify if the file already exists and if it has an xml format
            if (System.IO.File.Exists(strXmlConfigFilePath))
            {
                if (!IsXmlConfigFileValid(strXmlConfigFilePath, ref strResult))
                {
                    return false;
                }
            }
            else
            {
                CreateXmlConfigFile(strXmlConfigFilePath);
            }

            // Create FileInfo object
            FileInfo fiConfig = new FileInfo(strXmlConfigFilePath);

            // Create XMlDocument object
            XmlDocument xmlConfig = new XmlDocument();

            try
            {
                // Because loading happens inside the try, malformed XML becomes a message and a
                // false return instead of an exception.
                xmlConfig.Load(fiConfig.FullName);

                // Select the node with the given key
                XmlNode xmlnodeAppSetting = GetAppSettingNode(xmlConfig, strKey);

                if (xmlnodeAppSetting == null)
                {
                    // The node doesn't exist, create a node
                    xmlnodeAppSetting = xmlConfig.SelectSingleNode("/configuration/appSettings");

                    if (xmlnodeAppSetting == null)
                    {
                        strResult = "The appSettings node doesn't exist";

                        return false;
                    }

                    xmlnodeAppSetting = xmlConfig.CreateNode(XmlNodeType.Element, "add", "");

                    // The position of appSettings among the root's children is used below to reach
                    // that element through ChildNodes; a negative index means no direct child of
                    // the root has that name.
                    int iChildrenIdx = GetChildNodeIdx(xmlConfig.DocumentElement.ChildNodes, "appSettings");

                    if (iChildrenIdx < 0)
                    {
                        strResult = "The appSettings node doesn't exist";

                        return false;
                    }

                    XmlAttribute xmlAttributeKey = xmlConfig.CreateAttribute("key");

                    xmlAttributeKey.Value = strKey;

                    XmlAttribute xmlAttributeValue = xmlConfig.CreateAttribute("value");

                    xmlAttributeValue.Value = strValue;

                    // Append attributes to the nodes
                    xmlnodeAppSetting.Attributes.Append(xmlAttributeKey);

                    xmlnodeAppSetting.Attributes.Append(xmlAttributeValue);

                    // Append node to the xml document in the appSettings
                    xmlConfig.DocumentElement.ChildNodes[iChildrenIdx].AppendChild(xmlnodeAppSetting);
                }
                else
                {
                    // Node exists, replacing value, note that all key attributes have a value attribute already defined
                    xmlnodeAppSetting.Attributes["value"].Value = strValue;
                }

                string strFullName = fiConfig.FullName;
                if (strFullName.StartsWith("file:///"))
                {
                    strFullName = strFullName.Remove(0, 8);
                }

                // Save file data
                xmlConfig.Save(strFullName);

                return true;
            }
            catch (Exception exc)
            {
                strResult = "The following exception was thrown:\n\n" + Utilities.GetExceptionMsg(exc);

                return false;
            }
            finally
            {
                xmlConfig = null;
            }
        }

        /// <summary>
        /// Returns the value of the matching key, or "" with a reason in strResult when the file is
        /// missing, has another extension, cannot be loaded or lacks the key. Since a stored value
        /// can itself be "", callers must check strResult to tell these cases apart.
        /// </summary>
        public string ReadAppSetting(string strXmlConfigFilePath, string strKey, ref string strResult)
        {
            strResult = "";

            if (System.IO.File.Exists(strXmlConfigFilePath))
            {
                if (!IsXmlConfigFileValid(strXmlConfigFilePath, ref strResult))
                {
                    return "";
                }
            }
            else
            {
                strResult = "File: " + strXmlConfigFilePath + " doesn't exist";

                return "";
            }

            // Create FileInfo object
            FileInfo fiConfig = new FileInfo(strXmlConfigFilePath);

            // Create XMlDocument object
            XmlDocument xmlConfig = new XmlDocument();

            try
            {
                xmlConfig.Load(fiConfig.FullName);

                // Select the node with the given key
                XmlNode xmlnodeAppSetting = GetAppSettingNode(xmlConfig, strKey);

                if (xmlnodeAppSetting == null)
                {
                    strResult = "The Key: " + strKey + " doesn't exists in /configuration/appSettings/";

                    return "";
                }

                return xmlnodeAppSetting.Attributes["value"].Value;
            }
            catch (Exception exc)
            {
                strResult = "The following exception was thrown:\n\n" + Utilities.GetExceptionMsg(exc);

                return "";
            }
            finally
            {
                xmlConfig = null;
            }
        }

        /// <summary>
        /// Only elements with a lowercase key attribute are selected, but inside each one the
        /// attribute names are compared in upper case, so a VALUE or Value attribute is read as the
        /// value, and a missing one maps to "". On failure, the table built so far is returned with
        /// the reason in strResult.
        /// </summary>
        public Hashtable ReadKeysAndValues(string strXmlConfigFilePath, ref string strResult)
        {
            Hashtable htResult = new Hashtable();

            strResult = "";

            if (System.IO.File.Exists(strXmlConfigFilePath))
            {
                if (!IsXmlConfigFileValid(strXmlConfigFilePath, ref strResult))
                {
                    return htResult;
                }
            }
            else
            {
                strResult = "File: " + strXmlConfigFilePath + " doesn't exist";

                return htResult;
            }

            // Create FileInfo object
            FileInfo fiConfig = new FileInfo(strXmlConfigFilePath);

            // Create XMlDocument object
            XmlDocument xmlConfig = new XmlDocument();

            try
            {
                xmlConfig.Load(fiConfig.FullName);

                // Select all nodes with "key" attribute
                XmlNodeList xmlconfigSettings = xmlConfig.SelectNodes("/configuration/appSettings/add[@key]");

                foreach (XmlNode setting in xmlconfigSettings)
                {
                    string strKey = "";
                    string strValue = "";

                    // Iterate through attributes of each <appSettings> node
                    foreach (XmlAttribute attribute in setting.Attributes)
                    {
                        if (attribute.Name.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == "KEY")
                        {
                            strKey = attribute.Value;
                        }
                        else if (attribute.Name.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == "VALUE")
                        {
                            strValue = attribute.Value;
                        }
                    }

                    // Validate duplicated keys
                    if (!htResult.ContainsKey(strKey))
                    {
                        htResult.Add(strKey, strValue);
                    }
                }

                return htResult;
            }
            catch (Exception exc)
            {
                strResult = "The following exception was thrown:\n\n" + Utilities.GetExceptionMsg(exc);

                return htResult;
            }
            finally
            {
                xmlConfig = null;
            }
        }
    }
}
