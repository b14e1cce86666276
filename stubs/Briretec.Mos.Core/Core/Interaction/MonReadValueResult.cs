// Stand-in for the maker's client library: the value of one object as read from the server.
using System;
using Briretec.Mos.Core.DataSources;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Interaction
{
    /// <summary>
    /// Current value, the source (raw) value, the status and the time of one object.
    /// </summary>
    public class MonReadValueResult
    {
        public object ActualValue { get; set; }

        public object SourceValue { get; set; }

        /// <summary>
        /// Status code as sent over the wire (0 = Good; see <see cref="MonRuntimeValueStatus"/>).
        /// </summary>
        public uint StatusCode { get; set; }

        [JsonIgnore]
        public MonRuntimeValueStatus Status => new MonRuntimeValueStatus(StatusCode);

        public DateTime UtcTime { get; set; }
    }
}
