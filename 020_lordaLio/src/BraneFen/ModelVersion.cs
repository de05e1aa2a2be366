/*
 * Holds an immutable major and minor version pair, printed as "major.minor", e.g. "2.5".
 */
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
	public class ModelVersion
	{
		public ModelVersion(int major, int minor)
		{
			Major = major;
			Minor = minor;
		}

		public int Major { get; }

		public int Minor { get; }

		public override string ToString()
		{
			return $"{Major}.{Minor}";
		}
	}
}
