// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// Reads and writes a <see cref="MonDataType"/> as its name.
    /// </summary>
    public sealed class MonDataTypeJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(MonDataType).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return reader.TokenType == JsonToken.Null ? null : MonDataType.Parse((string)reader.Value);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((MonDataType)value).Name);
        }
    }
}
