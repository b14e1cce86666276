// Stand-in for the maker's device library: OPC UA client settings.
namespace Briretec.Mos.Devices.OpcUaClient
{
    /// <summary>
    /// Security policy of the OPC UA secure channel (URIs in MonOpcUaClientUtils.GetSecurityPolicyUri).
    /// </summary>
    public enum MonOpcUaClientSecurityPolicy
    {
        None,
        Basic128Rsa15,
        Basic256,
        Basic256Sha256
    }
}
