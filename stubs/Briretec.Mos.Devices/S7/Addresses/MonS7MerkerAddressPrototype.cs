// Stand-in for the maker's device library: S7 data addresses.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.S7.Addresses
{
    /// <summary>
    /// An address in the Bit memory (M).
    /// </summary>
    public class MonS7MerkerAddressPrototype : MonS7DataAddressPrototype
    {
        public MonS7MerkerAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        public override MonS7MemoryType MemoryType => MonS7MemoryType.Merker;

        protected override string AreaText => "M";
    }
}
