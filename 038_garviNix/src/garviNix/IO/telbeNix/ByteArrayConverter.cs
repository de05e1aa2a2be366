/*
 * Writes byte arrays to JSON as arrays of numbers instead of a Base64 string, and reads back
 * either form or null.
 */
using Ionic.Zip;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Web;

namespace garviNix.IO.telbeNix
{
	internal class ByteArrayConverter : JsonConverter<byte[]>
	{
		public override void Write(Utf8JsonWriter writer, byte[] value, JsonSerializerOptions options)
		{
			// Passing the enumerable rather than the array makes the serializer write a number
			// array, such as [1,2], instead of Base64.
			JsonSerializer.Serialize(writer, value.AsEnumerable());
		}

		public override byte[] Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
		{
			switch (reader.TokenType)
			{
				case JsonTokenType.String:
					return reader.GetBytesFromBase64();
				case JsonTokenType.StartArray:
					return JsonSerializer.Deserialize<List<byte>>(ref reader).ToArray();
				case JsonTokenType.Null:
					return null;
				default:
					// Any other token, such as a lone number or an object, is rejected.
					throw new JsonException();
			}
		}
	}
}
