// Stand-in for the maker's device library: IEC 60870-5 data addresses.
using Briretec.Mos.Core.DataAddress;

namespace Briretec.Mos.Devices.IEC60870.Addresses
{
    /// <summary>
    /// An IEC 60870-5 address: an information object address and the ASDU type (the class).
    /// </summary>
    public interface IMonIOADataAddressPrototype : IMonDataAddressPrototype
    {
        /// <summary>Information object address (up to 3 octets).</summary>
        uint IOA { get; set; }

        /// <summary>Name of the ASDU type ("M_SP_NA_1", "C_SC_TA_1"...).</summary>
        string AsduType { get; }
    }
}
