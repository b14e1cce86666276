// Stand-in for the maker's store library: connector requesters.
namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// A REST requester: HTTP request to the channel's web service, answer read as JSON or XML.
    /// </summary>
    public interface IMonCommonRestRequester : IMonCommonAbstractRequester
    {
    }
}
