using System;
using System.Security.Permissions;

namespace lordaLio.Collections.MapPrimitives
{
	/// <summary>
	/// Represents a key/value pair that is contained in an instance of the <see cref="HsbMap"/> class.
	/// </summary>
	/// <remarks>
	///		<para>
	///		A key/value pair contains a string and a handle element.
	///		</para>
	/// </remarks>
	[Serializable]
	class HsbHandleMapEntry : HsbStringMapEntry
	{
		#region Properties
		/// <summary>
		/// Returns the type of the map primitive of the current map entry. Always Handle.
		/// </summary>
		/// <value>The type of the hsb primitive.</value>
		public override ValidTypes GetMapPrimitiveType { get { return ValidTypes.Handle; } }
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a new <see cref="HsbHandleMapEntry"/>.
		/// </summary>
		protected internal HsbHandleMapEntry()
			: base("", "")
		{ }
		/// <summary>
		/// Creates a new <see cref="HsbHandleMapEntry"/> initialized with the specified key and value.
		/// </summary>
		/// <param name="key">The key in key/value pairs.</param>
		/// <param name="value">The value of a key/value pairs.</param>
		protected internal HsbHandleMapEntry(string key, string value)
			: base(key, value)
		{ }
		#endregion

		#region Override Methods
		/// <summary>
		/// Produce the culture-invariant string of the current map entry.
		/// </summary>
		/// <remarks>
		///		<para>
		///		The format of the Hsb Handle entry is as follows:
		///		<code><![CDATA[HsbHandle:{Key:{<key>} ; Value:{<value>}}]]></code>
		///		</para>
		/// </remarks>
		/// <returns>
		///		The method returns the culture-invariant string of the current map entry.
		/// </returns>
		public override string ToString()
		{
			// The handle is read through GetString, so it is formatted as the stored string value.
			string value = GetString();
			// The doubled braces are escapes that print as literal braces, so a key "a" and value
			// "b" give HsbHandle:{Key:{a} ; Value:{b}}. Formatting uses Culture so the text stays
			// culture-invariant.
			return string.Format(Culture, "HsbHandle:{{Key:{{{0}}} ; Value:{{{1}}}}}", Key.ToString(Culture), value.ToString(Culture));
		}
		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public override Object Clone()
		{
			// The copy is built from the current key and string value through the key/value
			// constructor, so it keeps the Handle type and the same pair.
			return new HsbHandleMapEntry(Key, GetString());
		}
		#endregion
	}
}
