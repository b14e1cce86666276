// Stand-in for the maker's client library: the server's status.
using System;
using Briretec.Mos.Core.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Briretec.Mos.Core.Interaction
{
    /// <summary>
    /// Status of the server: times, version, OPC UA endpoint, sessions and the object counts of its
    /// configuration.
    /// </summary>
    public class MonGetStatusResponse
    {
        public DateTime StartTimeUtc { get; set; }

        public DateTime CurrentTimeUtc { get; set; }

        public MonTimeZoneInfo LocalTimeZone { get; set; }

        [JsonConverter(typeof(VersionConverter))]
        public Version ServerVersion { get; set; }

        /// <summary>
        /// Identity of the server installation (stable across restarts).
        /// </summary>
        public Guid ServerUid { get; set; }

        public string UaTcpUrl { get; set; }

        public bool UaTcpIsRunning { get; set; }

        public int ActualSessionCount { get; set; }

        public int NumberOfTags { get; set; }

        public int NumberOfDevices { get; set; }

        public int NumberOfTimeSeries { get; set; }

        public int NumberOfExpressions { get; set; }

        public int NumberOfStores { get; set; }
    }
}
