// Stand-in for the maker's device library: S7 data addresses.
using Briretec.Mos.Core.DataAddress;

namespace Briretec.Mos.Devices.S7.Addresses
{
    /// <summary>
    /// An address in the memory of an S7 controller.
    /// </summary>
    public interface IMonS7DataAddress : IMonDataAddressPrototype
    {
        /// <summary>Area of the address.</summary>
        MonS7MemoryType MemoryType { get; }

        /// <summary>Byte offset in the area.</summary>
        uint StartAddress { get; set; }

        uint NumberOfElements { get; set; }

        /// <summary>Bit (0-7) of the byte a BOOL reads.</summary>
        uint BitIndex { get; set; }
    }
}
