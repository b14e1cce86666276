// Stand-in for the OPC UA SDK: one attribute to read.
namespace Opc.Ua
{
    /// <summary>Names one attribute (<see cref="Attributes"/>) of one node to read.</summary>
    public class ReadValueId
    {
        public NodeId NodeId { get; set; }

        public uint AttributeId { get; set; }
    }
}
