// Stand-in for the maker's store library: ODBC requesters.
using System.ComponentModel;
using Briretec.Mos.Stores.DataConnectors;
using Newtonsoft.Json;

namespace Briretec.Mos.Stores.Odbc
{
    /// <summary>
    /// Requester of an ODBC channel: SQL query in the channel's syntax.
    /// </summary>
    [DisplayName("ODBC Requester")]
    public class MonOdbcRequester : MonSqlRequesterBase, IMonCommonOdbcRequester
    {
        [JsonIgnore]
        public override MonConnectorType ConnectorType => MonConnectorType.Odbc;
    }
}
