// Stand-in for the maker's device library: Modbus settings.
namespace Briretec.Mos.Devices.Modbus
{
    /// <summary>
    /// Framing of Modbus on a serial line.
    /// </summary>
    public enum MonModbusSerialTransmissionMode
    {
        ASCII,
        RTU
    }
}
