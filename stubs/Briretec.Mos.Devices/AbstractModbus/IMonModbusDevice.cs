// Stand-in for the maker's device library: Modbus devices.
using Briretec.Mos.Core.Devices;

namespace Briretec.Mos.Devices.AbstractModbus
{
    /// <summary>
    /// A Modbus device (serial or TCP); its tags use Modbus addresses.
    /// </summary>
    public interface IMonModbusDevice : IMonPrimaryDevice
    {
    }
}
