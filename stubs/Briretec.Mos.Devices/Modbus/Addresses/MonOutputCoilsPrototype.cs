// Stand-in for the maker's device library: Modbus data addresses.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.Modbus.Addresses
{
    /// <summary>
    /// Coils (0xxxxx): read/write bits.
    /// </summary>
    public class MonOutputCoilsPrototype : MonModbusCoilsPrototype
    {
        public MonOutputCoilsPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        protected override char AreaDigit => '0';
    }
}
