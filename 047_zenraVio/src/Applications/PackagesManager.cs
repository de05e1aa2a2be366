/*
 * Process-wide singleton, created once by the static constructor behind a private constructor,
 * that turns a string-keyed dictionary of package selectors into an observable collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace zenraVio.Applications
{
	/// <summary>
	/// PackagesManager class.
	/// </summary>
	public class PackagesManager
	{

		//--------------------
		// ATTRIBUTES
		private static PackagesManager m_Instance;

		//--------------------
		// PROPERTIES
		public static PackagesManager Instance
		{
			get
			{
				return m_Instance;
			}
		}


		//--------------------
		// CONSTRUCTORS
		private PackagesManager()
		{

		}

		static PackagesManager() 
		{
			m_Instance = new PackagesManager();
		}

		//--------------------
		// METHODS
		public ObservableCollection<PackageSelector> GetPackageSelectorsOCFromPackageSelectorsDic(Dictionary<string, PackageSelector> dicPackageSelectors)
		{
			ObservableCollection<PackageSelector> ocPackageSelectors = new ObservableCollection<PackageSelector>();

			// Null and empty input both give a new empty collection rather than null, so callers
			// can iterate the result without checking.
			if (dicPackageSelectors == null)
			{
				return ocPackageSelectors;
			}
			if (dicPackageSelectors.Count == 0)
			{
				return ocPackageSelectors;
			}

			// Only the values are kept and the keys are dropped. The order follows the
			// dictionary's enumeration of Values, which Dictionary does not guarantee to match
			// insertion order.
			List<PackageSelector> lstPackageSelector = dicPackageSelectors.Values.Cast<PackageSelector>().ToList();
			if (lstPackageSelector == null)
			{
				return ocPackageSelectors;
			}
			if (lstPackageSelector.Count == 0)
			{
				return ocPackageSelectors;
			}

			ocPackageSelectors = Utilities.ConvertListToObservableCollection<PackageSelector>(lstPackageSelector);

			return ocPackageSelectors;
		}

	}


}
