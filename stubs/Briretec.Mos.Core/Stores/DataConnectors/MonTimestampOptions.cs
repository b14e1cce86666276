// Stand-in for the maker's store library: connector requesters.
namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// How a requester reads timestamps from the answer.
    /// </summary>
    public enum MonTimestampOptions
    {
        None,
        OLEAutomation,
        Rfc3339,
        UnixSeconds,
        UnixMilliseconds,
        /// <summary>A SQL timestamp without time zone (PostgreSQL).</summary>
        AsTimestamp
    }
}
