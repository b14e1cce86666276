// Stand-in for the OPC UA SDK: kind of an OPC UA application.
namespace Opc.Ua
{
    /// <summary>Kind of an OPC UA application.</summary>
    public enum ApplicationType
    {
        Server = 0,
        Client = 1,
        ClientAndServer = 2,
        DiscoveryServer = 3
    }
}
