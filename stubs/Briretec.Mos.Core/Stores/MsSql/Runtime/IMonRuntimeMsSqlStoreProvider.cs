// Stand-in for the maker's store library: server side of Microsoft SQL Server stores.
namespace Briretec.Mos.Stores.MsSql.Runtime
{
    /// <summary>
    /// The server-side runtime of an MS SQL store; the admin only names it as a type argument.
    /// </summary>
    public interface IMonRuntimeMsSqlStoreProvider
    {
    }
}
