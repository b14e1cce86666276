// Stand-in for the OPC UA SDK: attribute ids.
namespace Opc.Ua
{
    /// <summary>Ids of the node attributes the stand-in server can read.</summary>
    public static class Attributes
    {
        public const uint DataType = 14;
        public const uint ValueRank = 15;
        public const uint AccessLevel = 17;
    }
}
