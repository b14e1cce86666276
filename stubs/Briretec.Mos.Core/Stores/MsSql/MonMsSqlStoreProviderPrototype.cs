// Stand-in for the maker's store library: Microsoft SQL Server stores.
namespace Briretec.Mos.Stores.MsSql
{
    /// <summary>
    /// The settings record the server-side runtime of an MS SQL store is made from; the admin only
    /// names it as a type argument.
    /// </summary>
    public class MonMsSqlStoreProviderPrototype
    {
    }
}
