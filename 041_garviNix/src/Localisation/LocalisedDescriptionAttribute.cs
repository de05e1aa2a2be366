using System.ComponentModel;

namespace garviNix.Localisation
{
	/// <summary>
	/// Represents an attribue that specifies the description of a property or event
	/// </summary>
	public class LocalisedDescriptionAttribute : DescriptionAttribute
	{
		/// <summary>
		/// Intialises a new LocalisedDescriptionAttribute class
		/// </summary>
		/// <param name="description">The description text</param>
		public LocalisedDescriptionAttribute(string description)
			: base(description) { }

		/// <summary>
		/// Gets the description stored in the attribute
		/// </summary>
		public override string Description
		{
			get
			{
				// Translated on every read, so the current language is used when the description
				// is shown.
				return Localisation.Translate(base.Description); 
			}
		}
	}
}
