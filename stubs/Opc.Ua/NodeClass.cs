// Stand-in for the OPC UA SDK: node classes.
namespace Opc.Ua
{
    /// <summary>Class of a node; the values are bits, so they combine into a browse mask.</summary>
    public enum NodeClass
    {
        Unspecified = 0,
        Object = 1,
        Variable = 2,
        Method = 4,
        ObjectType = 8,
        VariableType = 16,
        ReferenceType = 32,
        DataType = 64,
        View = 128
    }
}
