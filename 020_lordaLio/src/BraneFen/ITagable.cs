/*
 * String tags on an object that can be added, removed, cleared, tested and enumerated.
 */
using System.Collections.Generic;

namespace lordaLio.BraneFen {
	public interface ITagable {
		void AddTag( string tag );
		void DeleteTag( string tag );
		void ClearTags();
		bool HasTag( string tag );
		IEnumerable<string> Tags();
	}
}
