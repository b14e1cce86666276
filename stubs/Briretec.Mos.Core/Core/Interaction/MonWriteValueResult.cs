// Stand-in for the maker's client library: the status of one written value.
using Briretec.Mos.Core.DataSources;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Interaction
{
    /// <summary>
    /// Status of a write (0 = Good).
    /// </summary>
    public class MonWriteValueResult
    {
        public uint StatusCode { get; set; }

        [JsonIgnore]
        public MonRuntimeValueStatus Status => new MonRuntimeValueStatus(StatusCode);
    }
}
