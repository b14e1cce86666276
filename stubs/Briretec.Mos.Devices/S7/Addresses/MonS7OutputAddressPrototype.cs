// Stand-in for the maker's device library: S7 data addresses.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.S7.Addresses
{
    /// <summary>
    /// An address in the Process image of the outputs (Q).
    /// </summary>
    public class MonS7OutputAddressPrototype : MonS7DataAddressPrototype
    {
        public MonS7OutputAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        public override MonS7MemoryType MemoryType => MonS7MemoryType.Output;

        protected override string AreaText => "Q";
    }
}
