// Stand-in for the maker's store library: REST requester.
namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// HTTP method of a REST requester.
    /// </summary>
    public enum MonRestRequestMethod
    {
        GET,
        POST,
        PUT,
        DELETE
    }
}
