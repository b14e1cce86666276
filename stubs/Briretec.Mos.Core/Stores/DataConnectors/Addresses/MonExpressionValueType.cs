// Stand-in for the maker's store library: connector addresses.
namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// Value type of a key column of a columnar address.
    /// </summary>
    public enum MonExpressionValueType
    {
        Text,
        Integer32,
        Integer64,
        Boolean
    }
}
