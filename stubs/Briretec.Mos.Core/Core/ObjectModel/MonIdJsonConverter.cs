// Stand-in for the maker's core library: identifiers of the object model.
using System;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Writes an id as its plain value and reads it back into the id kind of the property.
    /// </summary>
    public class MonIdJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(MonIdBase).IsAssignableFrom(objectType);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null) writer.WriteNull();
            else writer.WriteValue(((MonIdBase)value).RawValue);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            var text = Convert.ToString(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
            if (objectType == typeof(MonNumericId)) return new MonNumericId(Convert.ToInt32(reader.Value, System.Globalization.CultureInfo.InvariantCulture));
            if (objectType == typeof(MonUidId)) return new MonUidId(Guid.Parse(text));
            if (objectType == typeof(MonThumbprintId)) return new MonThumbprintId(text);
            if (objectType == typeof(MonStampId)) return new MonStampId(new MonObjectStamp(Guid.Parse(text)));
            if (objectType == typeof(MonTextId) || objectType == typeof(MonIdBase)) return new MonTextId(text);
            throw new JsonSerializationException($"Unknown id kind {objectType}");
        }
    }
}
