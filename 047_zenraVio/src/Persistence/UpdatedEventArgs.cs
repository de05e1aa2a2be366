/*
 * Event data carrying the name of a changed value together with its old and new values. All three
 * are set once in the constructor and exposed read-only.
 */
using System;

namespace zenraVio.Persistence
{
    [CreatedBy("Jane Doe, Sample Software Ltd", "25/11/2005", Url = "http://www.codeproject.com/csharp/propertybag.asp", Contact = "http://author.example/contact")]
    public class UpdatedEventArgs : EventArgs
    {
        #region Private Fields
        private string strName;
        private object objOldValue;
        private object objNewValue;
        #endregion Private Fields

        #region Constructors
        /// <summary>
        /// Values are stored exactly as given, with no null checks on the name or on either value.
        /// </summary>
        public UpdatedEventArgs (string Name, object OldValue, object NewValue)
        {
           strName = Name;
           objOldValue = OldValue;
           objNewValue = NewValue;
        }
        #endregion Constructors

        #region Public Properties
        public string Name
        {
           get
           {
              return strName;
           }
        }

        public object OldValue
        {
           get
           {
              return objOldValue;
           }
        }

        public object NewValue
        {
           get
           {
              return objNewValue;
           }
        }
        #endregion Public Properties
    } 
}
