// Stand-in for the maker's store library: connector addresses.
namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// A connector address made for one kind of connector, whose capabilities
    /// (MonConnectorCapabilities.Find) limit what it may hold.
    /// </summary>
    public interface IMonSpecificConnectorAddressPrototype : IMonConnectorAddressPrototype
    {
        MonConnectorType ConnectorType { get; }
    }
}
