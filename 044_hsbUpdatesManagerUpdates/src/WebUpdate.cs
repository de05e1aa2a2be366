// WebUpdate.cs - Updates from the web for the Installation Support Files
// for a Customer Product for a Customer Product Sub Version

using System;

namespace hsbUpdatesManager.Updates
{
	/// <summary>
	/// Carries no data. The type alone selects the web as the source.
	/// </summary>
	[Serializable]
	public class WebUpdate : Update
	{
		// Constructor
		public WebUpdate()
		{
		}
	}
}
