// Stand-in for the maker's store library: connector addresses.
namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// Role of a column in a connector address.
    /// </summary>
    public enum MonConnectorAddressQualifier
    {
        None,
        Timestamp,
        Tag
    }
}
