// Stand-in for the maker's common library: one entry of the server's event log.
using System;

namespace Briretec.Common.Utils
{
    /// <summary>
    /// One event the server logged: when (UTC), its type, where it comes from and its text.
    /// </summary>
    public class EventLogItem
    {
        public DateTime UtcDateTime { get; set; }

        public MonLogEventType EventType { get; set; }

        public string Source { get; set; }

        public string Message { get; set; }
    }
}
