/*
 * Handler signatures for updated and updating events with typed event arguments.
 */
namespace zenraVio.Persistence
{
   public delegate void UpdatedEventHandler(object sender, UpdatedEventArgs e );
   public delegate void UpdatingEventHandler(object sender, UpdatingEventArgs e );
}
