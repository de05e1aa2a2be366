using System;
using System.IO;
using System.Reflection;

namespace zenraVio.Resources
{
    /// <summary>
    /// This clas manages all the functions/methods related to embedded resources
    /// </summary>
    public class ResourceManager
    {
        // Define the static member with lazy initialization.
        private static ResourceManager m_Instance;

        /// <summary>
        /// Property use to return the instance of the ResourcesManager
        /// </summary>
        public static ResourceManager Instance
        {
            get { return m_Instance; }
        }
        private ResourceManager()
        {
        }

        #region Constructors

        static ResourceManager()
        {
            m_Instance = new ResourceManager();
        }

        #endregion Constructors

        #region Members

        /// <summary>
        /// This method extracts a file resource to file path 
        /// </summary>
        /// <param name="assm">Assembly where the embedded file resource is</param>
        /// <param name="strResourceName">Resource name</param>
        /// <param name="strFilePath">File path to save the resource</param>
        /// <returns>True if successful, false otherwise</returns>
        public bool ExtractFileResource(Assembly assm, string strResourceName, string strFilePath)
        {
            try
            {
                if (assm == null)
                {
                    return false ;
                }
                //delete the file if exists        
                if (File.Exists(strFilePath))
                {
                    File.Delete(strFilePath);
                }
                //create directory if it does not exist
                if (!Directory.Exists(Path.GetDirectoryName(strFilePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(strFilePath));
                }
                using (Stream stream = assm.GetManifestResourceStream(strResourceName))
                {
                    if (stream == null)
                    {
                        return false ;
                    }
                    //populate the data stream to the bytes array.
                    byte[] bt = new byte[stream.Length];
                    stream.Read(bt, 0, Convert.ToInt32(stream.Length));
                    using (FileStream fs = File.Create(strFilePath))
                    {
                        fs.Write(bt, 0, Convert.ToInt32(stream.Length));
                        fs.Close();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                //write the exception message to the console
                Console.WriteLine(string.Format("Can't extract resource '{0}' to file '{1}': {2}", strResourceName, strFilePath, ex.Message), ex);
                return false;
            }
        }

        #endregion Members
    }
}
