/*
 * Supports saving form field values and reporting property changes. ExtractInfo.GetInfo uses
 * reflection to find fields marked with galvatecDefaultAttribute. It reads them into a flat list
 * of names and values, or converts unit-bearing fields in place through Portal.Imp. GetDefaultPath
 * supplies the per-user folder for such data. UpdatedEventArgs and UpdatingEventArgs carry a
 * property name with its old and new value, and the latter lets handlers veto the change.
 */
using System;
using System.Collections;
using System.Reflection;
using zenraVio;

namespace gartaNix.Persistence
{
    /// <summary>
    /// Marks a field for GetInfo. The object constructor marks a plain field. The metric/imperial
    /// constructor leaves DefaultValue null, which GetInfo treats as a length stored in units. A
    /// null passed to the object constructor is read the same way.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    [CreatedBy("Jane Doe", "01/06/06", Url = "http://www.vendor.example", Contact = "jane.doe@vendor.example")]
    public class galvatecDefaultAttribute : Attribute
    {
        private double defaultMetric;
        private double defaultImperial;
        private object defaultValue;

        public galvatecDefaultAttribute(object defaultValue)
        {
            this.defaultValue = defaultValue;
        }

        /// <summary>
        /// DefaultMetric and DefaultImperial are only stored here; GetInfo doesn't read them.
        /// </summary>
        public galvatecDefaultAttribute(double defaultMetric, double defaultImperial)
        {
            this.defaultMetric = defaultMetric;
            this.defaultImperial = defaultImperial;
            this.defaultValue = null;
        }

        public double DefaultMetric
        {
            get { return defaultMetric; }

        }

        public double DefaultImperial
        {
            get { return defaultImperial; }
        }

        public object DefaultValue
        {
            get { return defaultValue; }
        }
    }

    [CreatedBy("Jane Doe", "01/06/06", Url = "http://www.vendor.example", Contact = "jane.doe@vendor.example")]
    public class ExtractInfo
    {
        /// <summary>
        /// Collects every instance field that carries galvatecDefaultAttribute and holds a non-null
        /// value. Fields with a plain default add their name and ToString value. Unit fields are
        /// handled by mode: DontChangeObject adds the name and the value in mm, while the other
        /// modes write the converted value back into the field and add only the name.
        /// </summary>
        public static ArrayList GetInfo(object info, UnitObjectModification modifyObjectWithUnit, bool unitConversionNeeded)
        {
            ArrayList savedInfo = new ArrayList();
            // Finds instance fields declared on the type plus public or protected ones it
            // inherits; private fields of base classes are not returned by this lookup, and static
            // fields are left out.
            MemberInfo[] members = info.GetType().GetMembers(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < members.Length; i++)
            {
                if (members[i].MemberType == MemberTypes.Field)
                {
                    object[] att = members[i].GetCustomAttributes(true);
                    for (int j = 0; j < att.Length; j++)
                        if (att[j] is galvatecDefaultAttribute)
                        {
                            galvatecDefaultAttribute hda = att[j] as galvatecDefaultAttribute;
                            FieldInfo fieldInfo = members[i] as FieldInfo;
                            // A null-valued field adds nothing, not even its name.
                            object val = fieldInfo.GetValue(info);
                            if (val != null)
                            {
                                savedInfo.Add(members[i].Name);
                                if (hda.DefaultValue != null)
                                    savedInfo.Add(val.ToString());
                                else
                                {
                                    double dVal = Convert.ToDouble(val);
                                    switch (modifyObjectWithUnit)
                                    {
                                        // With the base Portal, both conversions return the value
                                        // unchanged; a host override decides the real factor.
                                        case UnitObjectModification.DontChangeObject:
                                            if (unitConversionNeeded) dVal = Portal.Imp.currentUnitToMm(dVal);
                                            savedInfo.Add(dVal.ToString());
                                            break;

                                        case UnitObjectModification.ChangeObjectFrom_mmToCurrentUnit:
                                            if (unitConversionNeeded) dVal = Portal.Imp.mmToCurrentUnit(dVal);
                                            // SetValue writes a boxed double, so the field itself
                                            // has to be of type double for this to succeed.
                                            fieldInfo.SetValue(info, dVal);
                                            break;

                                        case UnitObjectModification.ChangeObjectFrom_CurrentUnitTomm:
                                            if (unitConversionNeeded) dVal = Portal.Imp.currentUnitToMm(dVal);
                                            fieldInfo.SetValue(info, dVal);
                                            break;

                                        default:
                                            // Any mode outside the three handled ones aborts the
                                            // whole extraction.
                                            throw new InvalidOperationException();
                                    }
                                }
                            }
                        }
                }
            }
            return savedInfo;
        }
        /// <summary>
        /// Returns the form persistence data folder below the user's application data folder, creating it if it doesn't exist
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultPath
        {
            // Creates the folder on any access where it is missing, so callers can write to the
            // returned path straight away; a creation failure surfaces as an exception from
            // Directory.CreateDirectory.
            get
            {
                string galvatecDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\LordaLio\FormPersistenceData";
                if (!System.IO.Directory.Exists(galvatecDataPath))
                {
                    System.IO.Directory.CreateDirectory(galvatecDataPath);
                }
                return galvatecDataPath;
            }
        }
    }

    [CreatedBy("John Smith", "25/11/2005", Url = "http://www.codeproject.com/csharp/propertybag.asp", Contact = "http://author.example")]
    public class UpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// These values are fixed at construction; none of the three can change afterwards.
        /// </summary>
        private string strName;
        private object objOldValue;
        private object objNewValue;

        public UpdatedEventArgs(string Name, object OldValue, object NewValue)
        {
            this.strName = Name;
            this.objOldValue = OldValue;
            this.objNewValue = NewValue;
        }

        //return name of the updated property
        public string Name
        {
            get
            {
                return this.strName;
            }
        }

        //return old value of the updated property
        public object OldValue
        {
            get
            {
                return this.objOldValue;
            }
        }

        //return new value of the updated property
        public object NewValue
        {
            get
            {
                return this.objNewValue;
            }
        }
    }

    [CreatedBy("John Smith", "25/11/2005", Url = "http://www.codeproject.com/csharp/propertybag.asp", Contact = "http://author.example")]
    public class UpdatingEventArgs : UpdatedEventArgs
    {
        private bool blnCancel;

        public UpdatingEventArgs(string Name, object OldValue, object NewValue)
            : base(Name, OldValue, NewValue)
        {
            this.blnCancel = false;
        }

        //return and set the flag indicating whether the update should be cancelled
        public bool Cancel
        {
            get
            {
                // Locking on the instance keeps reads and writes consistent if handlers run on
                // different threads.
                lock (this)
                {
                    return blnCancel;
                }
            }
            set
            {
                lock (this)
                {
                    // Only true is ever stored. Once any handler cancels, a later handler setting
                    // false can't undo it, and the flag stays set for the rest of the event.
                    if (value == true)
                        blnCancel = value;
                }
            }
        }
    }
}
