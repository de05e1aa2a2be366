/*
 * Write access that adds or removes a single Entity at a time.
 */
namespace lordaLio.BraneFen {
	public interface IEntityWriter {
		void AddEntity(Entity entity);

		void RemoveEntity(Entity entity);
	}
}
