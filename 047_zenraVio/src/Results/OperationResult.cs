using System;
using System.Collections.Generic;

namespace zenraVio.Results
{
    /// <summary>
    /// Outcome of an operation: a success flag that starts true, a numeric code, a message, and a
    /// keyed set of extra objects.
    /// </summary>
    public class OperationResult
    {
        #region Members

        private string m_strMessage = "";

        /// <summary>
        /// Message delegate
        /// </summary>
        /// <param name="strMessage">Message</param>
        public delegate void SetMessageDel(string strMessage);
        /// <summary>
        /// Message handler that is called when 'Message' property was set
        /// </summary>
        public event SetMessageDel MessageSet;

        /// <summary>
        /// 'true' for success, 'false' for fail
        /// </summary>
        public bool Result { get; set; } = true;

        /// <summary>
        /// Numerical code returned
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// Message returned
        /// </summary>
        public string Message
        {
            get { return m_strMessage; }
            // MessageSet fires on every assignment, including the same text or null. Handlers run
            // synchronously on the thread that sets the message.
            set 
            { 
                m_strMessage = value;
                if (MessageSet != null)
                {
                    MessageSet(value);
                }
            }
        }
        
        /// <summary>
        /// Collection of entries to save specific objects
        /// </summary>
        public Dictionary<string, object> Entries { get; private set; } = new Dictionary<string, object>();

        #endregion Members

        /// <summary>
        /// Default constructor
        /// </summary>
        public OperationResult()
        {
        }

        #region Methods and properties

        /// <summary>
        /// Method to get the object under the specified key
        /// </summary>
        /// <param name="strKey">Key</param>
        /// <returns>Object</returns>
        public object GetEntry(string strKey)
        {
            if (string.IsNullOrEmpty(strKey))
            {
                return null;
            }
            
            //Is this collection initialized?
            if (Entries == null || !Entries.ContainsKey(strKey))
            {
                return null;
            }
            return Entries[strKey];
        }

        /// <summary>
        /// Method to get the object under the specified key
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="strKey">Key</param>
        /// <returns>Object under the specified key</returns>
        public T GetEntry<T>(string strKey)
        {
            if (string.IsNullOrEmpty(strKey))
            {
                return default(T);
            }

            //Is this collection initialized?
            if (Entries == null || !Entries.ContainsKey(strKey))
            {
                return default(T);
            }
            if (this.Entries[strKey] is T)
            {
                return (T)Entries[strKey];
            }
            return default(T);
        }

        /// <summary>
        /// Method to determine if there is a saved object under specified key 
        /// </summary>
        /// <param name="strKey">Key</param>
        /// <returns>True if there is and entry with the specified key, false otherwise</returns>
        public  bool ExistsEntry(string strKey)
        {
            if (string.IsNullOrEmpty(strKey))
            {
                return false ;
            }

            //Is this collection initialized?
            if (Entries == null)
            {
                return false ;
            }
            if (Entries.ContainsKey(strKey))
            {
                return true ;
            }
            return false ;
        }

        /// <summary>
        /// Method to set entry
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="value"></param>
        public void SetEntry(string strKey, object value)
        {
            if (ExistsEntry(strKey))
            {
                Entries[strKey] = value;
            }
            else
            {
                Entries.Add(strKey, value);
            }
        }
        #endregion Methods and properties
    }
}
