// Stand-in for the OPC UA SDK: timestamps asked for with a read.
namespace Opc.Ua
{
    /// <summary>Timestamps a read asks for; the stand-in server returns none.</summary>
    public enum TimestampsToReturn
    {
        Source = 0,
        Server = 1,
        Both = 2,
        Neither = 3
    }
}
