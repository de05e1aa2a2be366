/*
 * Keyed store of HsbMap sub-maps that are read, replaced and removed by string key.
 */
using lordaLio.Collections;

namespace lordaLio.BraneFen {
	public interface IMapX {
		string[] SubMapXKeys();
		bool ContainsMapX( string key );
		HsbMap SubMapX( string key );
		void SetSubMapX( string key, HsbMap subMap );
		bool RemoveSubMapX( string key );
	}
}
