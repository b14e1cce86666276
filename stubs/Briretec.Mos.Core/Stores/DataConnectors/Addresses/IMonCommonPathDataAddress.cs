// Stand-in for the maker's store library: connector addresses.
namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// A connector address that picks the value out of a JSON or XML answer by a path.
    /// </summary>
    public interface IMonCommonPathDataAddress : IMonCommonConnectorAddress
    {
        /// <summary>JSONPath or XPath expression.</summary>
        string Path { get; set; }
    }
}
