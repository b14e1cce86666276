// Stand-in for the maker's device library: Modbus data addresses.
using Briretec.Mos.Core.DataAddress;

namespace Briretec.Mos.Devices.Modbus.Addresses
{
    /// <summary>
    /// A Modbus address: an area (the class), a start address and the number of elements.
    /// </summary>
    public interface IMonModbusDataAddressPrototype : IMonDataAddressPrototype
    {
        uint StartAddress { get; set; }

        /// <summary>Array length or string length; 1 for scalars.</summary>
        uint NumberOfElements { get; set; }
    }
}
