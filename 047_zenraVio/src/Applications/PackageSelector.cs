using System;

namespace zenraVio.Applications
{
	/// <summary>
	/// PackageSelector class.
	/// </summary>
	[Serializable]
	public class PackageSelector 
	{

		//--------------------
		// ATTRIBUTES
		private Package m_Package;
		/// <summary>
		/// A selector built with the empty constructor has no package and is not selected.
		/// </summary>
		private bool m_bIsSelected;


		//--------------------
		// PROPERTIES
		/// <summary>
		/// Get or set the Package associated.
		/// </summary>
		public Package PackageAssociated
		{
			get
			{
				return m_Package;
			}
			set
			{
				m_Package = value;
			}
		}

		/// <summary>
		/// Get or set if the Package associated is selected or not.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return m_bIsSelected;
			}
			set
			{
				m_bIsSelected = value;
			}
		}


		//--------------------
		// CONSTRUCTORS
		public PackageSelector()
		{
		}

		/// <summary>
		/// PackageSelector constructor.
		/// </summary>
		/// <param name="package">Package associated</param>
		/// <param name="bIsSelected">Indicates if the Package associated is selected or not</param>
		public PackageSelector(Package package, bool bIsSelected)
		{
			// Stores the given package as is; a null package is accepted.
			m_Package = package;
			m_bIsSelected = bIsSelected;
		}

	}


}
