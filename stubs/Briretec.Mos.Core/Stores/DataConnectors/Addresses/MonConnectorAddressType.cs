// Stand-in for the maker's store library: connector addresses.
namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// Kinds of addresses a connector may support.
    /// </summary>
    public enum MonConnectorAddressType
    {
        Columnar,
        Variable,
        JsonPath,
        XmlPath
    }
}
