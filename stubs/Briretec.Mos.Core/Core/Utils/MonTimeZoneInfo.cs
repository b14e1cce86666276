// Stand-in for the maker's core library: a time zone offered by the server.
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Utils
{
    /// <summary>
    /// A time zone as the server lists it: its IANA id (e.g. "Europe/Prague") and a text to show.
    /// </summary>
    public class MonTimeZoneInfo
    {
        [JsonConstructor]
        public MonTimeZoneInfo(string ianaId, string description)
        {
            IANAId = ianaId;
            Description = description;
        }

        public string IANAId { get; }

        public string Description { get; }

        public override string ToString() => Description;
    }
}
