// Stand-in for the maker's device library: OPC UA client settings.
namespace Briretec.Mos.Devices.OpcUaClient
{
    /// <summary>
    /// Deadband filter of the monitored items.
    /// </summary>
    public enum MonOpcUaClientDeadbandType
    {
        None,
        Percent,
        Absolute
    }
}
