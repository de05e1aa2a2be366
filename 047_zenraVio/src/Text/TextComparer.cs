using System;
using System.Collections.Generic;
using zenraVio.Text;

namespace zenraVio.Text
{
	/// <summary>
	/// Used in the dictionaries when the key is a string
	/// </summary>
	public class TextComparer<T> : IEqualityComparer<T>
	{
		/// <summary>
		/// When this value is true is a Case Insensitive Dictionary
		/// </summary>
		bool m_bIgnoreCase = false;

		/// <summary>
		/// Gets if the comparer is Case Insensitive 
		/// </summary>
		public bool IgnoreCase 
		{
			get 
			{
				return m_bIgnoreCase;
			}
		}

		/// <summary>
		/// Creates the constructor
		/// </summary>
		/// <param name="bIgnoreCase"></param>
		public TextComparer(bool bIgnoreCase)
		{
			m_bIgnoreCase = bIgnoreCase;
		}

		/// <summary>
		/// Verifies if the strings are equals
		/// Is Case Insensitive if bIgnoreCase = true
		/// </summary>
		/// <param name="strText1"></param>
		/// <param name="strText2"></param>
		/// <param name="bIgnoreCase"></param>
		/// <returns></returns>
		private bool AreTextEquals(string strText1, string strText2,
			bool bIgnoreCase)
		{
			// Uses current culture rules, matching the StringComparer used in GetHashCode.
			if(String.Compare(strText1, strText2, bIgnoreCase) == 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Implement the Equals interface IEqualityComparer
		/// </summary>
		/// <param name="obj1"></param>
		/// <param name="obj2"></param>
		/// <returns></returns>
		public bool Equals(T obj1, T obj2)
		{
			//If are diferents types of object then are false
			if(obj1.GetType() != obj2.GetType())
			{
				return false;
			}

			//The comparer only apply to the strings
			if(!(obj1 is string))
			{
				return false;
			}
			return AreTextEquals(obj1.ToString(), obj2.ToString(), 
				m_bIgnoreCase);
		}
			//Equals Method, Implement the IEqualityComparer

		/// <summary>
		/// Implement the GetHashCode interface IEqualityComparer
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int GetHashCode(T obj)
		{
			if(obj is string)
			{
				// The hash must use the same culture and case rule as Equals, so that keys equal
				// under the comparer share a hash.
				StringComparer comparer = m_bIgnoreCase ?
					StringComparer.CurrentCultureIgnoreCase : StringComparer.CurrentCulture;
				return comparer.GetHashCode(obj.ToString());
			}
			return obj.GetHashCode();
		}
			//GetHashCode implementation
		}//TextComparer class
	}//namespace zenraVio.Text
