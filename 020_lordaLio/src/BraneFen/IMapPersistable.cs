using lordaLio.Collections;

namespace lordaLio.BraneFen {
	/// <summary>
	/// This interface is now obsolete, use lordaLio.Collections.IMapObject in hsbCollections instead.
	/// </summary>
	[System.Obsolete( "IMapPersistable is now obsolete, use lordaLio.Collections.IMapObject in hsbCollections instead." )]
	public interface IMapPersistable {
		/// <summary>
		/// Loads state from a map; SaveToMap should write back what LoadFromMap reads.
		/// </summary>
		void LoadFromMap( HsbMap map );
		HsbMap SaveToMap();
	}
}
