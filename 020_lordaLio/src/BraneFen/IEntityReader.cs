/*
 * Read access to entities: typed enumeration, handle resolution and membership tests.
 */
using System.Collections.Generic;

namespace lordaLio.BraneFen {
	public interface IEntityReader {
		IEnumerable<T> GetEntities<T>() where T : Entity;

		Entity ResolveEntity(Handle handle);

		bool Contains(Entity entity);
	}
}
