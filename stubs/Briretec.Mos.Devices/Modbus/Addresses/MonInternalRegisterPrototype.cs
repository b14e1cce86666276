// Stand-in for the maker's device library: Modbus data addresses.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.Modbus.Addresses
{
    /// <summary>
    /// Input (internal) registers (3xxxxx): read-only 16-bit words.
    /// </summary>
    public class MonInternalRegisterPrototype : MonNumericRegisterPrototype
    {
        public MonInternalRegisterPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        protected override char AreaDigit => '3';
    }
}
