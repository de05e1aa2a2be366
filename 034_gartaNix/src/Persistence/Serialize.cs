/*
 * Writes an IDictionary to a file with the SOAP formatter and reads it back, defaulting to a
 * LogInventory.persist file in a Log folder under the company path. The constructor creates that
 * Log folder when it is missing, and writes also create any missing target folder. Reading returns
 * null when the file is absent, and deletes the file and returns null when its content cannot be
 * deserialized as an IDictionary.
 */
using System;
using System.IO;
using System.Collections;
using zenraVio;

namespace gartaNix.Persistence
{
	#region Serialize

	/// <summary>
	/// This class is resposible for serialize and deserialize different objects.
	/// </summary>
	[CreatedBy("Alex Sample", "01/06/06", Url = "http://www.vendor.example", Contact = "alex.sample@vendor.example")]
	public class Serialize
	{
		/// <summary>
		/// Computed once, when the class is first used, from the company path returned at that
		/// moment.
		/// </summary>
		internal static readonly string temporaryFile = Portal.Imp.garviNixCompanyPath() + @"\Log\LogInventory.persist";				
	
		static public string TemporaryFile
		{
			get{ return temporaryFile; }
		}		
		
		public Serialize()
		{
			if(Directory.Exists(Portal.Imp.garviNixCompanyPath() + @"\Log")==false)
				Directory.CreateDirectory(Portal.Imp.garviNixCompanyPath() + @"\Log");
		}


        public void SerializeObjects(IDictionary objectsToSerialize)
		{
			SerializeObjects(objectsToSerialize,Serialize.TemporaryFile);
		}
            
        public void SerializeObjects(IDictionary objectsToSerialize, string fileName)
		{			
			FileInfo fileInfo = new FileInfo(fileName);
			if(!Directory.Exists(fileInfo.DirectoryName))
			{
				Directory.CreateDirectory(fileInfo.DirectoryName);
			}
            // FileMode.Create truncates an existing file, so each call replaces the whole saved
            // dictionary.
            using (FileStream objectPersitenceFile = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                System.Runtime.Serialization.Formatters.Soap.SoapFormatter returnObjects = new System.Runtime.Serialization.Formatters.Soap.SoapFormatter();
			
                returnObjects.Serialize(objectPersitenceFile, objectsToSerialize);

                objectPersitenceFile.Close();
            }
		}

		public System.Collections.IDictionary DeserializeObjects()
		{
            return DeserializeObjects(TemporaryFile);
		}

		public System.Collections.IDictionary DeserializeObjects(string fileName)
		{            
			if(File.Exists(fileName))
			{
                System.Collections.IDictionary returnObject = null;
                using (FileStream objectPersitenceFile = new FileStream(fileName, FileMode.Open))
                {
                    System.Runtime.Serialization.Formatters.Soap.SoapFormatter returnObjects = new System.Runtime.Serialization.Formatters.Soap.SoapFormatter();
				
                    try
                    {
                        // A failed cast also lands in the catch below, since InvalidCastException
                        // is an Exception.
                        returnObject = (System.Collections.IDictionary) returnObjects.Deserialize(objectPersitenceFile);					
                    }
                    catch(Exception )
                    {
                        objectPersitenceFile.Close();
                        // The stream is closed first because its open handle would otherwise keep
                        // File.Delete from removing the file.
                        File.Delete(fileName);					
                        return null;
                    }
                
                    objectPersitenceFile.Close();
                }
				return returnObject;
			}
			else return null;
		}

		/// <summary>
		/// Only the default file is removed; files passed by name to the overloads are left in
		/// place.
		/// </summary>
		public void DeletePersistenceFile()
		{
			if(File.Exists(TemporaryFile))
				File.Delete(TemporaryFile);
		}
	}
	#endregion		
}
