// Stand-in for the maker's store library: database connectors.
namespace Briretec.Mos.Stores.Connectors
{
    /// <summary>
    /// A connector that reads its data with a query written by the user.
    /// </summary>
    public interface IMonCommonDatabaseConnector
    {
        string QueryTemplate { get; set; }
    }
}
