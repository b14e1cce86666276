// Stand-in for the OPC UA SDK: well-known reference type node ids.
namespace Opc.Ua
{
    /// <summary>Node ids of the standard reference types (namespace 0).</summary>
    public static class ReferenceTypeIds
    {
        public static readonly NodeId HierarchicalReferences = new NodeId(33);
        public static readonly NodeId Organizes = new NodeId(35);
    }
}
