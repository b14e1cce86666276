// Stand-in for the maker's device library: Modbus settings.
namespace Briretec.Mos.Devices.Modbus
{
    /// <summary>
    /// Whether the server is the Modbus master (client) or a slave (server).
    /// </summary>
    public enum MonModbusOperationMode
    {
        Master,
        Slave
    }
}
