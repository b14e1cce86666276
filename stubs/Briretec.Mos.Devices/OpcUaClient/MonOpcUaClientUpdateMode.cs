// Stand-in for the maker's device library: OPC UA client settings.
namespace Briretec.Mos.Devices.OpcUaClient
{
    /// <summary>
    /// How tag values are obtained: by subscription or by polling reads.
    /// </summary>
    public enum MonOpcUaClientUpdateMode
    {
        Subscription,
        Poll
    }
}
