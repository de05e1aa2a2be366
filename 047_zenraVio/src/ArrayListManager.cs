/*
 * A single shared instance offers a membership test for ArrayList. A string argument matches an
 * element whose text is equal ignoring case under the invariant culture, and any other argument
 * matches only the very same object reference.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace zenraVio
{
    /// <summary>
    /// Summary description for ArrayListManager.
    /// </summary>
    public class ArrayListManager
    {		
        #region Static methods

        private static ArrayListManager m_arArrayListManager;		
        public static ArrayListManager Instance
        {
            get { return (m_arArrayListManager); }
        }
        #endregion

        /// <summary>
        /// Constructor for the ArrayListManager class...
        /// </summary>
        private ArrayListManager()
        {
        }

        static ArrayListManager()
        {
            m_arArrayListManager = new ArrayListManager();
        }

        /// <summary>
        /// obj must not be null, because GetType is called on it for every element; an empty list
        /// returns false without touching obj.
        /// </summary>
        public bool Contains(ArrayList arObjects, object obj)
        {
            foreach (object objInArrayList in arObjects)
            {
                string strDummy = "";
                // Checks the runtime type of obj against string. Elements are converted with
                // ToString, so the string "5" matches a boxed integer element 5, because its text
                // is "5".
                if (obj.GetType() == strDummy.GetType())
                {
                    if (obj.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture) == objInArrayList.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture))
                        return (true);
                }
                else
                {
                    // == on two object references is reference equality, so a boxed 5 does not
                    // match a separately boxed element 5.
                    if (obj == objInArrayList)
                        return (true);
                }
            }
            return (false);
        }

    }//end of class ArrayListManager
}//end of namespace zenraVio
