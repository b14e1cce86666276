// Stand-in for the maker's store library: SQL requesters.
namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// Where the row limit goes in a generated SQL query.
    /// </summary>
    public enum MonLimitLocation
    {
        None,
        AfterSelect,
        AfterOrderBy
    }
}
