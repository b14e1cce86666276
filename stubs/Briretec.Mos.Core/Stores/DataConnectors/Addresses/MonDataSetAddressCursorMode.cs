// Stand-in for the maker's store library: connector addresses.
namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// Which rows of a result set a columnar address reads.
    /// </summary>
    public enum MonDataSetAddressCursorMode
    {
        Full,
        IndexOnly,
        IndexOnlyOrLast,
        FirstOnly,
        LastOnly,
        Qualifier,
        PathName
    }
}
