/*
 * Keeps one shared instance, created by the static constructor, whose AccountTypesList maps each
 * number of the AccountTypeList enum to its enum value. Every read of that property clears the
 * public dictionary and refills it from Enum.GetValues, so the property and the field hand out the
 * same object.
 */
using System;
using System.Collections.Generic;

namespace zenraVio.Users
{
    public class AccountTypeManager
    {
        #region Variables

        private static AccountTypeManager m_instance;
        #endregion


        #region Properties
        public static AccountTypeManager Instance
        {
            get
            {
                return m_instance;
            }
        }


        public Dictionary<int, AccountTypeList> AccountTypesList
        {
            get
            {
                return GetAccountTypesList();
            }
        }
        #endregion


            #region Variables

        /// <summary>
        /// Entries written here directly are lost on the next read of AccountTypesList, because
        /// that read clears and refills this dictionary.
        /// </summary>
        public Dictionary<int, AccountTypeList> m_dicAccountTypesList = new Dictionary<int, AccountTypeList>();

        #endregion

        public AccountTypeManager() { }

        static AccountTypeManager()
        {
            m_instance = new AccountTypeManager();
        }

        private Dictionary<int, AccountTypeList> GetAccountTypesList()
        {
            if (m_dicAccountTypesList == null)
            {
                m_dicAccountTypesList = new Dictionary<int, AccountTypeList>();
            }

            m_dicAccountTypesList.Clear();
            foreach (AccountTypeList actList in Enum.GetValues(typeof(AccountTypeList)))
            {
                // Enum members that share a number produce equal keys, so each number is added
                // only once.
                if (!m_dicAccountTypesList.ContainsKey((int)actList))
                {
                    m_dicAccountTypesList.Add((int)actList, actList);
                }
            }

            return m_dicAccountTypesList;
        }
    }
}
