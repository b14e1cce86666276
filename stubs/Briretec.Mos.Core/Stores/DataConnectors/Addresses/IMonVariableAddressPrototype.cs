// Stand-in for the maker's store library: connector addresses.
namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// Address of a named variable a custom query template returns (requesters with a template only).
    /// </summary>
    public interface IMonVariableAddressPrototype : IMonSpecificConnectorAddressPrototype
    {
        string VariableName { get; set; }
    }
}
