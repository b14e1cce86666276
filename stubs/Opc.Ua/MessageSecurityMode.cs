// Stand-in for the OPC UA SDK: message security modes of an endpoint.
namespace Opc.Ua
{
    /// <summary>How an endpoint protects messages.</summary>
    public enum MessageSecurityMode
    {
        Invalid = 0,
        None = 1,
        Sign = 2,
        SignAndEncrypt = 3
    }
}
