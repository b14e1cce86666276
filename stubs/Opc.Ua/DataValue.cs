// Stand-in for the OPC UA SDK: a value read from a node.
namespace Opc.Ua
{
    /// <summary>
    /// One read result: the value (a NodeId for DataType, an int for ValueRank, a byte for AccessLevel)
    /// and its status; the value is null when the status is bad.
    /// </summary>
    public class DataValue
    {
        public object Value { get; set; }

        public StatusCode StatusCode { get; set; }
    }
}
