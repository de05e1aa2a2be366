namespace zenraVio.Persistence
{

  using System;
  using System.Collections;
  using System.Reflection;

  [CreatedBy("Alex Sample", "01/06/06", Url = "http://www.vendor.example", Contact = "alex.sample@vendor.example")]
  public class ExtractInfo
  {
    /// <summary>
    /// To Extract the Default attribute of each variable, from a Form object and return a list of strings: var1, default1, var2, default2...
    /// </summary>
    /// <param name="info">object</param>
    /// <param name="modifyObjectWithUnit">Modification</param>
    /// <param name="unitConversionNeeded">bool</param>
    /// <returns>list of strings: var1, default1, var2, default2...</returns>
    public static ArrayList GetInfo(object info, UnitObjectModification modifyObjectWithUnit, bool unitConversionNeeded)
    {
      // Check all fields of the object
      ArrayList lstFieldEnumeratedWithDefaultAttributeStored = new ArrayList();

      // Both public and non-public instance members are scanned. Private fields declared in base
      // classes are not returned by GetMembers.
      MemberInfo[] aiMembers = info.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
      for (int iMember = 0; iMember < aiMembers.Length; ++iMember)
      {
        // Only fields are considered, matching the Field-only usage of galvatecDefaultAttribute.
        if (aiMembers[iMember].MemberType == MemberTypes.Field) // Only Field, not properties
        {
          object[] aObj = aiMembers[iMember].GetCustomAttributes(true);
          for (int iAttr = 0; iAttr < aObj.Length; ++iAttr)
          {
            if (aObj[iAttr] is galvatecDefaultAttribute)
            {
              galvatecDefaultAttribute persistentDefault = (galvatecDefaultAttribute) aObj[iAttr];

              FieldInfo fieldInfo = aiMembers[iMember] as FieldInfo;
              // A field whose value is null is skipped entirely, name included. With
              // DontChangeObject each kept field adds a name and a value, e.g. two fields give
              // four entries.
              object objValue = fieldInfo.GetValue(info);

              // Insert just if the first retrieve is not null.
              if (objValue != null)
              {
                // 1) Add the name (after retried it from the current instanced object)
                lstFieldEnumeratedWithDefaultAttributeStored.Add(aiMembers[iMember].Name);

                // The branch is chosen by how the attribute was constructed, not by the field's
                // type. A non-null DefaultValue stores the value's ToString text.
                if (persistentDefault.DefaultValue != null)
                {
                  // 2 a) If the current default has a DefaultValue, add to the ArrayList the value in String format
                  lstFieldEnumeratedWithDefaultAttributeStored.Add(objValue.ToString());
                }
                else
                {
                  // 2 b) (a double inst value) Convert the value from the instance retrieved from the instance object
                  double dblValue = Convert.ToDouble(objValue);
                  switch (modifyObjectWithUnit)
                  {
                    // ToString uses the current culture, e.g. 2.5 may become "2,5", so the text
                    // must be parsed back with the same culture.
                    case UnitObjectModification.DontChangeObject:
                      // Value has to be included as mm and it is included only as mm
                      lstFieldEnumeratedWithDefaultAttributeStored.Add(dblValue.ToString());
                      break;
                    case UnitObjectModification.ChangeObjectFrom_mmToCurrentUnit:
                      // From mm to current unit, it modifies the object, to set the default value in mm.
                      fieldInfo.SetValue(info, dblValue); // Value should be included in mm, in the caller routine must be treated in an if to retreve it without conversion.
                      break;
                    case UnitObjectModification.ChangeObjectFrom_CurrentUnitTomm:
                      // From current unit to mm, it modifies the object, to set the default value in mm.
                      fieldInfo.SetValue(info, dblValue); // Value should be included in mm, in the caller routine must be treated in an if to retreve it without conversion.
                      break;
                    default:
                      // Any other enum value throws, after the field's name has already been added
                      // to the list.
                      throw new System.InvalidOperationException();
                  }
                }
              }
            }
          }
        }
      }

      return lstFieldEnumeratedWithDefaultAttributeStored;
    }

    /// <summary>
    /// To get default directory to save the default values
    /// </summary>
    public static string GetDefaultPath
    {
      get
      {
        // the configuration will be stored in the user folder
        string strPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\LordaLio\FormPersistenceData";

        // If the directory does not exist create it
        if (!System.IO.Directory.Exists(strPath))
        {
          // CreateDirectory also creates missing parent folders. Every read of this property
          // checks the disk and may create the folder.
          System.IO.Directory.CreateDirectory(strPath);
        }

        return strPath;
      }
    }
  }
}
