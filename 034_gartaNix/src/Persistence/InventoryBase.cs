using zenraVio;

namespace gartaNix.Persistence
{	
	/// <summary>
	/// Defines the updating event handler.
	/// </summary>
	public delegate void UpdatingEventHandler(object sender, UpdatingEventArgs e);
	
	/// <summary>
	/// Defines the updated event handler.
	/// </summary>
	public delegate void UpdatedEventHandler(object sender, UpdatedEventArgs e);
}
