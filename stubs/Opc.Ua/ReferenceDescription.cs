// Stand-in for the OPC UA SDK: one reference found by a browse.
namespace Opc.Ua
{
    /// <summary>A node reached by a browse: its id, names and class.</summary>
    public class ReferenceDescription
    {
        public ExpandedNodeId NodeId { get; set; }

        public QualifiedName BrowseName { get; set; }

        public LocalizedText DisplayName { get; set; }

        public NodeClass NodeClass { get; set; }

        public override string ToString() => DisplayName?.Text ?? BrowseName?.Name ?? NodeId?.ToString();
    }
}
