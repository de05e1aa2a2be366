using System;
using System.Reflection;
using System.Collections;
using System.IO;
using zenraVio;

namespace gartaNix.Persistence.Forms
{
	[CreatedBy("Alex Sample", "01/06/06", Url = "http://www.vendor.example", Contact = "alex.sample@vendor.example")]
	public class DefaultValueLoader
	{		
		/// <summary>
		/// Fills every instance field that carries galvatecDefaultAttribute; fields without it are
		/// left untouched.
		/// </summary>
		public static void SetDefaultValues(object obj, bool unitConversionNeeded)
		{
			MemberInfo[] members = obj.GetType().GetMembers(BindingFlags.Instance | BindingFlags.NonPublic  | BindingFlags.Public);
			for(int i = 0; i<members.Length; i++)
			{				
                if (members[i].MemberType == MemberTypes.Field)
                {
                    object[] attributes = members[i].GetCustomAttributes(true);
                    for (int j = 0; j < attributes.Length; j++)
                    {
                        //Loos for the galvatecDefaultAttribute in the fields to asigned the default values for each
                        if ((attributes.Length > 0) && (attributes[j] is galvatecDefaultAttribute))
                        {
                            galvatecDefaultAttribute defaultField = attributes[j] as galvatecDefaultAttribute;
                            FieldInfo fieldInfoObj = ((Object)members[i]) as FieldInfo;
							// In case if the attribute has a default value, it will be assigned that value
							if(defaultField.DefaultValue != null)
							{
								// The fixed default is assigned as is, so its runtime type must
								// match the field type or SetValue throws.
								fieldInfoObj.SetValue(obj, defaultField.DefaultValue);
							}
							else
							{
                                double defaultValue = Portal.Imp.defaultValue(defaultField.DefaultMetric, defaultField.DefaultImperial);
								// Without unit conversion, the default is stored in millimetres
								// instead of the current unit.
								if(!unitConversionNeeded)
								{
									defaultValue = Portal.Imp.currentUnitToMm(defaultValue);
								}
								fieldInfoObj.SetValue(obj, defaultValue);
							}
			            }
                    }
                }           
			}
		}
       
		//This method opens the file where the object is persited (last time the user used the dialog) and sets the previous values
		//In case to there is no file, the default values will be loaded
		public static void LoadDefaultOrPersistedValues(ref object objectResult, bool unitConversionNeeded)
		{
			// Declared outside the try so the catch block can delete a file that failed to load.
			string defaultsFile = "";
			try
			{

				// The file is named after the type's short name only, so two types with the same
				// name share one file.
				Type objectType = objectResult.GetType();

				//Constructs the path of the file to open
				defaultsFile = ExtractInfo.GetDefaultPath + @"\" + objectType.Name;
			
				//In case if the file does not exist, the default values of the dialog will be taken
				if(File.Exists(defaultsFile)==false)
				{
					SetDefaultValues(objectResult, unitConversionNeeded);
					return;
				}
            
				//Gets each line of the file and is add to a collection 
				//helper list to verify the persisted file
				ArrayList previousObjValues = new ArrayList();		
				StreamReader objectFile = new StreamReader(defaultsFile);
				string line; 	
				// The terminating null is added as well, so a name match at index k always has an
				// entry at k + 1.
				do
				{
					line = objectFile.ReadLine();					
					previousObjValues.Add(line);	
				}
				while(line!= null);
			
				///Closes the file
				objectFile.Close();			

				//Get each field of the object
				MemberInfo[] members = objectType.GetMembers(BindingFlags.Instance | BindingFlags.NonPublic  | BindingFlags.Public);
				// The file is read as pairs: a line holding a field name, then a line holding its
				// value.
				for(int i = 0; i<members.Length; i++)
				{
					if (members[i].MemberType==MemberTypes.Field)
					{
						//Retrieves the value of the field and sets it in a FieldInfo object
						FieldInfo fieldInfoObj = ((Object)members[i]) as FieldInfo;

						//Searches in the helper list the name of the field retrieved from the object
						for(int k=0; k<previousObjValues.Count; k++)
						{
                            if ((string)previousObjValues[k] == members[i].Name )
							{
								object[] attributes = members[i].GetCustomAttributes(true);
                                for (int j = 0; j < attributes.Length; j++)
								{
                                    //Checks if the field is Default convertible
                                    if (attributes[j] is galvatecDefaultAttribute)
                                    {
                                        galvatecDefaultAttribute defaultField = attributes[j] as galvatecDefaultAttribute;
                                        Type tp = fieldInfoObj.FieldType;
                                        //if the field has an attribute or a default in another unit, the object is set with the previous value
                                        if (defaultField.DefaultValue != null)
                                        {
                                            if (tp == typeof(double))
                                            {
                                                fieldInfoObj.SetValue(objectResult, Convert.ToDouble(previousObjValues[k + 1]));
                                                break;
                                            }
                                            else if (tp == typeof(string))
                                            {
                                                fieldInfoObj.SetValue(objectResult, Convert.ToString(previousObjValues[k + 1]));
                                                break;
                                            }
                                            else if (tp == typeof(int))
                                            {
                                                fieldInfoObj.SetValue(objectResult, Convert.ToInt32(previousObjValues[k + 1]));
                                                break;
                                            }
                                            else if (tp == typeof(bool))
                                            {
                                                fieldInfoObj.SetValue(objectResult, Convert.ToBoolean(previousObjValues[k + 1]));
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            // Fields without a fixed default are restored only
                                            // when they are doubles. Stored values are
                                            // millimetres, converted to the current unit when
                                            // requested.
                                            if (tp == typeof(double))
                                            {
                                                double dbl = Convert.ToDouble(previousObjValues[k + 1]);
                                                if (unitConversionNeeded)
                                                    dbl = Portal.Imp.mmToCurrentUnit(dbl);
                                                fieldInfoObj.SetValue(objectResult, dbl);

                                                break;
                                            }
                                        }
                                        // Only the first galvatecDefaultAttribute on a field is
                                        // used.
                                        break;
                                    }
                                }        
							} 					
						}                
					}   
				} 
			}
			catch 
			{
				// Any read, parse or assignment error removes the file, so the next load falls
				// back to defaults. Fields already assigned before the error keep their loaded
				// values.
				if(File.Exists(defaultsFile) == true)
					File.Delete(defaultsFile);
			}
		}


		/// <summary>
		/// Writes one line per item returned by ExtractInfo.GetInfo. LoadDefaultOrPersistedValues
		/// reads this file back as name/value line pairs.
		/// </summary>
		public static void PersistToFile(object objToPersist , bool unitConversionNeeded)
		{
			//Gets the dialog type to persist			
			Type objectType = objToPersist.GetType(); 

			//Constructs the path of the file where will be persist the dialog
			string defaultsFile = ExtractInfo.GetDefaultPath + @"\" + objectType.Name;

			//Gets all the information of the dialog to be persist
			System.Collections.ArrayList persistedValues = 
				ExtractInfo.GetInfo(objToPersist, UnitObjectModification.DontChangeObject, unitConversionNeeded); 
			

			//Opens the file to write the dialog layout					
			StreamWriter objectFile = TextManager.GetStreamWriterWithDefEncoding(defaultsFile,false);

			//For each element collected the result will be added to the persisted file
			foreach (object result in persistedValues)
			{
				objectFile.WriteLine(result.ToString());
			}

			//Closes the file
			objectFile.Close(); 
		}
	}
}
