// Stand-in for the maker's store library: document store.
namespace Briretec.Mos.Stores.Mongo
{
    /// <summary>
    /// Kind of document database behind a Mongo store.
    /// </summary>
    public enum MonNoSqlType
    {
        MongoDB,
        AzureCosmosDB
    }
}
