// Stand-in for the maker's device library: S7 helpers.
using Briretec.Mos.Devices.S7.Addresses;

namespace Briretec.Mos.Devices.S7
{
    /// <summary>
    /// Helpers for S7 addresses.
    /// </summary>
    public static class MonS7Utils
    {
        /// <summary>
        /// The memory area of an S7 address prototype.
        /// </summary>
        public static MonS7MemoryType GetS7PrototypeAddressAreaAlias(MonS7DataAddressPrototype prototype) => prototype.MemoryType;
    }
}
