// IUpdate.cs - Interface for Updates


namespace hsbUpdatesManager.Updates
{
	public interface IUpdate
	{
		/// <summary>
		/// Runs the update. Returns false on failure, with the reason in strReturnMsg.
		/// </summary>
		bool Execute(ref string strReturnMsg);
	}
}
