// Stand-in for the maker's store library: connector requesters.
using System.Collections.Generic;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// Settings every requester has: the query template, how timestamps are read and, for the
    /// kinds that send them, request parameters and XML namespaces (empty for the others).
    /// </summary>
    public interface IMonCommonAbstractRequester : IMonCommonCustomQueryTemplate
    {
        /// <summary>IANA id of the time zone of timestamps without zone.</summary>
        string TimestampTimeZone { get; set; }

        MonTimestampOptions TimestampOptions { get; set; }

        IReadOnlyList<IMonRestParameter> Parameters { get; }

        IReadOnlyList<IMonNsTableItem> NsTable { get; }

        /// <summary>True when the query comes from <see cref="IMonCommonCustomQueryTemplate.Template"/>
        /// (then the template's variables can be addressed).</summary>
        bool IsCustomTemplate();
    }
}
