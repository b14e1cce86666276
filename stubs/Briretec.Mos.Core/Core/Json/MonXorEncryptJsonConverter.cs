// Stand-in for the maker's core library: a string property stored scrambled in JSON.
using System;
using System.Text;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Json
{
    /// <summary>
    /// Writes a string property (a password in a settings file) as base64 of its UTF-8 bytes XOR-ed with a fixed
    /// key, so it is not readable at a glance; reading reverses it. This hides the text, it does not protect it.
    /// </summary>
    public class MonXorEncryptJsonConverter : JsonConverter
    {
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("stand-in:xor-key:2f91c4");

        public override bool CanConvert(Type objectType) => objectType == typeof(string);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
                writer.WriteNull();
            else
                writer.WriteValue(Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes((string)value))));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            var text = reader.Value as string ?? throw new JsonSerializationException("A scrambled string was expected.");
            return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(text)));
        }

        private static byte[] Xor(byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
                data[i] ^= Key[i % Key.Length];
            return data;
        }
    }
}
