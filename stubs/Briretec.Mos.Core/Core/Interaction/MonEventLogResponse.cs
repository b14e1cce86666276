// Stand-in for the maker's client library: the server's answer to an event log request.
using Briretec.Common.Utils;

namespace Briretec.Mos.Core.Interaction
{
    /// <summary>
    /// Events of the server's log, oldest first.
    /// </summary>
    public class MonEventLogResponse
    {
        public EventLogItem[] Events { get; set; } = System.Array.Empty<EventLogItem>();
    }
}
