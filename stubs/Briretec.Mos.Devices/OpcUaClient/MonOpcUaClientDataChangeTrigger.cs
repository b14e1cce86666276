// Stand-in for the maker's device library: OPC UA client settings.
namespace Briretec.Mos.Devices.OpcUaClient
{
    /// <summary>
    /// What change of a monitored item is reported.
    /// </summary>
    public enum MonOpcUaClientDataChangeTrigger
    {
        Status,
        StatusValue,
        StatusValueTimestamp
    }
}
