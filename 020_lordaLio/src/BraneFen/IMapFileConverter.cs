/*
 * Converts between HsbMap objects and files identified by their path.
 */
using lordaLio.Collections;

namespace lordaLio.BraneFen {
	public interface IMapFileConverter {
		HsbMap FileToMap(string filePath);

		void MapToFile(HsbMap map, string filePath);
	}
}
