using System.ComponentModel;

namespace garviNix.Localisation
{
	/// <summary>
	/// Represents the display name attribute that specifies the display name for a property or event
	/// </summary>
	public class LocalisedDisplayNameAttribute : DisplayNameAttribute
	{
		/// <summary>
		/// Initilaises a new instance of the LocalisedDisplayNameAttribute class using the specified display name
		/// </summary>
		/// <param name="displayName">The display name</param>
		public LocalisedDisplayNameAttribute(string displayName)
			: base(displayName) { }

		/// <summary>
		/// Gets the display name for a property, event or any other type of object
		/// </summary>
		public override string DisplayName
		{
			get
			{
				// Translated on every read, so the name follows the current language.
				return Localisation.Translate(base.DisplayName);
			}
		}
	}
}
