// Stand-in for the maker's core library: how the OPC UA server reads an alias's target.
namespace Briretec.Mos.Core.OpcUa
{
    /// <summary>
    /// How an alias's target is read: as a plain path, or as a regular expression.
    /// </summary>
    public enum MonOpcUaAliasType
    {
        Simple,
        Regex
    }
}
