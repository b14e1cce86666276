// Stand-in for the OPC UA SDK: well-known object node ids.
namespace Opc.Ua
{
    /// <summary>Node ids of the standard root folders (namespace 0).</summary>
    public static class ObjectIds
    {
        public static readonly NodeId RootFolder = new NodeId(84);
        public static readonly NodeId ObjectsFolder = new NodeId(85);
        public static readonly NodeId TypesFolder = new NodeId(86);
        public static readonly NodeId ViewsFolder = new NodeId(87);
    }
}
