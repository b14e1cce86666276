// Stand-in for the maker's store library: connector requesters.
namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// A PostgreSQL requester: SQL query on the channel's database.
    /// </summary>
    public interface IMonCommonPostgresRequester : IMonCommonAbstractRequester
    {
    }
}
