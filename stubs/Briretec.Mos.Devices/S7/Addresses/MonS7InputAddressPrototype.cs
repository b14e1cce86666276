// Stand-in for the maker's device library: S7 data addresses.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.S7.Addresses
{
    /// <summary>
    /// An address in the Process image of the inputs (I).
    /// </summary>
    public class MonS7InputAddressPrototype : MonS7DataAddressPrototype
    {
        public MonS7InputAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        public override MonS7MemoryType MemoryType => MonS7MemoryType.Input;

        protected override string AreaText => "I";
    }
}
