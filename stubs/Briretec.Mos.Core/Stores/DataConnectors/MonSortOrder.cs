// Stand-in for the maker's store library: connector requesters.
namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// Sort order of the rows a requester asks for.
    /// </summary>
    public enum MonSortOrder
    {
        Descending,
        Ascending
    }
}
