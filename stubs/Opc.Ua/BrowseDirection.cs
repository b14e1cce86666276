// Stand-in for the OPC UA SDK: direction of the references a browse follows.
namespace Opc.Ua
{
    /// <summary>Which references a browse follows; the stand-in server follows Forward (parent to child) only.</summary>
    public enum BrowseDirection
    {
        Forward = 0,
        Inverse = 1,
        Both = 2
    }
}
