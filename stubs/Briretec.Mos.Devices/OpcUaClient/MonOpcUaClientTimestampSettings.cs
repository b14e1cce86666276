// Stand-in for the maker's device library: OPC UA client settings.
namespace Briretec.Mos.Devices.OpcUaClient
{
    /// <summary>
    /// Which timestamp of a value the tags take.
    /// </summary>
    public enum MonOpcUaClientTimestampSettings
    {
        Source,
        Server
    }
}
