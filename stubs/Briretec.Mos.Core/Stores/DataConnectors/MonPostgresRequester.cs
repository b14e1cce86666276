// Stand-in for the maker's store library: connector requesters.
using System.ComponentModel;
using Newtonsoft.Json;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// Requester of a PostgreSQL channel.
    /// </summary>
    [DisplayName("PostgreSQL Requester")]
    public class MonPostgresRequester : MonSqlRequesterBase, IMonCommonPostgresRequester
    {
        [JsonIgnore]
        public override MonConnectorType ConnectorType => MonConnectorType.Postgres;
    }
}
