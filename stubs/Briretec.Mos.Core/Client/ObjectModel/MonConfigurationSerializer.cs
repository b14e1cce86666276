// Stand-in for the maker's client library: the configuration document and its sections.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Briretec.Mos.Client.ObjectModel
{
    /// <summary>
    /// The configuration is one JSON object whose sections are the serialized managers (Newtonsoft,
    /// type names where a member is polymorphic). The server stores it as is.
    /// </summary>
    public static class MonConfigurationSerializer
    {
        public const string SECURITY = "Security";
        public const string DEVICES = "Devices";
        public const string TAGS = "Tags";
        public const string STORES = "Stores";
        public const string TIME_SERIES = "TimeSeries";
        public const string SCRIPTS = "Scripts";
        public const string OPC_UA = "OpcUa";

        public static JsonSerializerSettings CreateSettings() => new()
        {
            TypeNameHandling = TypeNameHandling.Auto,
            DateTimeZoneHandling = DateTimeZoneHandling.Utc,
        };

        /// <summary>
        /// The section deserialized as T; a missing section gives a new, empty T.
        /// </summary>
        public static T ReadSection<T>(JObject configuration, string section) where T : new() =>
            configuration?[section] is JObject json ? json.ToObject<T>(JsonSerializer.Create(CreateSettings())) : new T();

        /// <summary>
        /// A manager as a section of the document (null when there is none).
        /// </summary>
        public static JToken WriteSection(object manager) =>
            manager == null ? JValue.CreateNull() : JToken.FromObject(manager, JsonSerializer.Create(CreateSettings()));
    }
}
