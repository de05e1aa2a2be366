using System.ComponentModel;

namespace garviNix.Localisation
{
	/// <summary>
	/// Represents a category attribute whose name is localised
	/// </summary>
	public class LocalisedCategoryAttribute : CategoryAttribute
	{
		/// <summary>
		/// Initialises a new instance of the LocalisedCatergoryAttribute class
		/// </summary>
		/// <param name="category">The category name</param>
		public LocalisedCategoryAttribute(string category)
			: base(category) { }

		/// <summary>
		/// Localises the value 
		/// </summary>
		/// <param name="value">The value to localise</param>
		/// <returns>The Localised value</returns>
		protected override string GetLocalizedString(string value)
		{
			// The category name is translated through the shared Localisation methods.
			return Localisation.Translate(value); 
		}
	}
}
