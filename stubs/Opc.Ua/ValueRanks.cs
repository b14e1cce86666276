// Stand-in for the OPC UA SDK: values of a Variable's ValueRank attribute.
namespace Opc.Ua
{
    /// <summary>Values of the ValueRank attribute: scalar, arrays, or any.</summary>
    public static class ValueRanks
    {
        public const int Any = -2;
        public const int Scalar = -1;
        public const int OneDimension = 1;
    }
}
