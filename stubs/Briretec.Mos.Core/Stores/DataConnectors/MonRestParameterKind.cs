// Stand-in for the maker's store library: REST requester.
namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// Where a REST parameter is sent.
    /// </summary>
    public enum MonRestParameterKind
    {
        QueryParam,
        HttpHeader
    }
}
