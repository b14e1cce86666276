// Stand-in for the maker's core library: when the OPC UA server publishes an alias.
namespace Briretec.Mos.Core.OpcUa
{
    /// <summary>
    /// When an alias is published: only if no node of that name exists yet, or always.
    /// </summary>
    public enum MonOpcUaAliasMode
    {
        IfDoesNotExist,
        Always
    }
}
