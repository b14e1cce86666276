// Stand-in for the maker's device library: OPC UA client settings.
namespace Briretec.Mos.Devices.OpcUaClient
{
    /// <summary>
    /// How the OPC UA session authenticates the user.
    /// </summary>
    public enum MonOpcUaClientAuthMode
    {
        Anonymous,
        Username
    }
}
