// Stand-in for the maker's client library: the server's system information.
using System;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Core.Interaction
{
    /// <summary>
    /// System information of the server machine: the time zones it knows.
    /// </summary>
    public class MonGetSystemInfoResponse
    {
        public MonTimeZoneInfo[] SystemTimeZones { get; set; } = Array.Empty<MonTimeZoneInfo>();
    }
}
