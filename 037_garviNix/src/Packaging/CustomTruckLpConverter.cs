using System;
using garviNix.telbeNix;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace garviNix.Packaging
{
    /// <summary>
    /// Reads and writes a TruckLoadPackage through its own FromObject / ToObject.
    /// </summary>
    public class CustomTruckLpConverter : JsonConverter
    {
        /// <summary>
        /// Derived types too, since IsAssignableFrom accepts subclasses.
        /// </summary>
        public override bool CanConvert(Type objectType) => typeof(TruckLoadPackage).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            // JSON null gives null without calling FromObject.
            if (token.Type == JTokenType.Null)
                return null;
            // FromObject gets the object that RestSharp's SimpleJson builds from the token's text,
            // not the JToken itself.
            return TruckLoadPackage.FromObject(RestSharp.SimpleJson.DeserializeObject(token.ToString()));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
                writer.WriteNull();
            else
                serializer.Serialize(writer, ((TruckLoadPackage)value).ToObject());
        }
    }
}
