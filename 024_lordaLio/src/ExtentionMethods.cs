/*
 * Converts a UnitSystem to and from an HsbMap under matching keys. Also turns any serializable
 * object into bytes or Base64 text with BinaryFormatter, and back again.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using lordaLio.Collections;

namespace lordaLio
{
	public static class ExtentionMethods
	{
		public static UnitSystem ToUnitSystem(this HsbMap map)
		{
			// Missing keys read as 0, so an empty map yields the enum values numbered 0.
			var unitSystem =
				new UnitSystem
				{
					AngleUnit = (AngleUnit)map.Get<int>("AngleUnit", 0),
					LengthUnit = (LengthUnit)map.Get<int>("LengthUnit", 0)
				};

			return unitSystem;
		}
		public static HsbMap ToMap(this UnitSystem unitSystem)
		{
			var map =
				new HsbMap
				{
					{"AngleUnit", (int)unitSystem.AngleUnit},
					{"LengthUnit", (int)unitSystem.LengthUnit},
				};

			return map;
		}
		public static byte[] ConvertToByteArray(this Object value)
		{
			var stream = new MemoryStream();
			var formatter = new BinaryFormatter();

			// Throws when the object graph contains a type that is not marked serializable.
			formatter.Serialize(stream, value);

			return stream.ToArray();
		}
		public static string SerializeToBase64String(this Object value)
		{
			return SupportedTypeExtentions.ToBase64(ConvertToByteArray(value));
		}
		public static T DeserializeFromBase64String<T>(this String value)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				byte[] bytes = SupportedTypeExtentions.ToByteArray(value);
				stream.Write(bytes, 0, bytes.Length);
				// Writing leaves the position at the end; rewinding lets Deserialize read from the
				// first byte.
				stream.Position = 0;
				BinaryFormatter formatter = new BinaryFormatter();
				return (T)formatter.Deserialize(stream);
			}
		}
	}
}
