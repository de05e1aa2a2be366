using System;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Pairs a value with an integer group number.
	/// </summary>
	public class SortTableEntry<T>
	{
		public SortTableEntry(T type, int group)
		{
			this.Type = type;
			this.Group = group;
		}
		
		public T Type { get; set; }
		public int Group { get; set; }
	}
}
