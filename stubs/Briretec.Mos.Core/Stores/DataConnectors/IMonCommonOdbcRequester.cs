// Stand-in for the maker's store library: connector requesters.
namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// An ODBC requester: SQL query on the channel's ODBC data source.
    /// </summary>
    public interface IMonCommonOdbcRequester : IMonCommonAbstractRequester
    {
    }
}
