using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace zenraVio
{
    /// <summary>
    /// Member of the shared Utilities that 049's office-package control calls.
    /// </summary>
    public static partial class Utilities
    {
        /// <summary>
        /// The values of the dictionary in its order; empty for a null dictionary.
        /// </summary>
        public static ObservableCollection<T> GetObsColFromDic<T, K>(Dictionary<K, T> dic)
        {
            if (dic == null)
                return new ObservableCollection<T>();

            return new ObservableCollection<T>(dic.Values);
        }
    }
}
