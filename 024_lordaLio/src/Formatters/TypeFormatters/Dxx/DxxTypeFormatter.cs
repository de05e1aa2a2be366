using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;

namespace lordaLio.Formatters.TypeFormatters.Dxx
{
	/// <summary>
	/// This class is the baseclass for all dxx type formatters.
	/// </summary>
	public abstract class DxxTypeFormatter : TypeFormatter
	{
		/// <summary>
		/// This line is already read when EntryIn starts. It is taken as the key, and the next line
		/// read is the value.
		/// </summary>
		internal string currentReadLine;
		internal string afterCurrentReadLine;

		protected DxxTypeFormatter(HsbMap map, IFormatterEngine formatterEngine)
			: base(map, formatterEngine)
		{
		}

		/// <summary>
		/// This methods reads the entry from the element list.
		/// </summary>
		public override bool EntryIn()
		{
			string key = currentReadLine;
			string value = Engine.ListEntry.ReadLine();
			// only if key and value are not null we will do anything...
			if (key == null || value == null)
			{
				return false;
			}
			// ...else do the special afterwards
			return SetValueAndKey(key, value);
		}

		#region methods to be overidden

		internal protected abstract bool IsMyCode(string key);
		internal protected abstract bool SetValueAndKey(string key, string value);
		#endregion

		/// <summary>
		/// Delegates to the engine so that every formatter compares keywords the same way.
		/// </summary>
		protected bool AreKeywordsEqual(string key1, string key2)
		{
			return DxxFormatterEngine.AreKeywordsEqual(key1, key2);
		}
	}
}
