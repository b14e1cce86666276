// Stand-in for the maker's device library: Modbus data addresses.
namespace Briretec.Mos.Devices.Modbus.Addresses
{
    /// <summary>
    /// A register area address: BOOL reads one bit of the register, BYTE one of its two bytes.
    /// </summary>
    public interface IMonNumericRegister : IMonModbusDataAddressPrototype
    {
        /// <summary>Bit of the register (0-15) a BOOL reads.</summary>
        uint BitIndex { get; set; }

        /// <summary>True when a BYTE reads the most significant byte.</summary>
        bool IsMsb { get; set; }
    }
}
