// Stand-in for the maker's device library: Modbus data addresses.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.Modbus.Addresses
{
    /// <summary>
    /// Holding registers (4xxxxx): read/write 16-bit words.
    /// </summary>
    public class MonHoldingRegisterPrototype : MonNumericRegisterPrototype
    {
        public MonHoldingRegisterPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        protected override char AreaDigit => '4';
    }
}
