// Stand-in for the maker's store library: connector channels.
namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// A connector channel to a database server (ODBC, PostgreSQL, InfluxDB).
    /// </summary>
    public interface IMonDatabaseChannel : IMonAbstractConnectorChannel, IMonCommonSecureDriver, IMonCommonSslDriver
    {
    }
}
