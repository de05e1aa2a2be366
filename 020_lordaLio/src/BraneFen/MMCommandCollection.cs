/*
 * Holds an ordered list of commands and serialises it as an HsbMap keyed "CommandQueue", with one
 * nested "MMCommand" map per command in list order.
 */
using System.Collections.ObjectModel;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
	public class MMCommandCollection : Collection<MMCommand>
	{
		// Define key for HsbMap-Entry, used to store commands
		public static string MMKey => "CommandQueue";

		//
		//	Serialisation
		//
		public HsbMap ToMap()
		{
			var map = new HsbMap(MMKey);
			foreach (var cmd in this)
				map.Add(cmd.ToMap());
			return map;
		}

		public void FromMap(HsbMap map)
		{
			MMCommandCollection.LoadFromMap(map, this);
		}

		internal static void LoadFromMap(HsbMap map, MMCommandCollection collection)
		{
			// Clearing first makes loading replace the contents rather than append.
			collection.Clear();
			foreach (var m in map.GetEntries<HsbMap>(MMCommand.MMKey)) {
				var i = new MMCommand();
				i.FromMap(m);
				collection.Add(i);
			}
		}
	}
}
