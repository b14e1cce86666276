// Stand-in for the maker's device library: OPC UA client settings.
namespace Briretec.Mos.Devices.OpcUaClient
{
    /// <summary>
    /// Message security mode of the OPC UA secure channel.
    /// </summary>
    public enum MonOpcUaClientSecurityPolicyMode
    {
        None,
        Sign,
        SignAndEncrypt
    }
}
