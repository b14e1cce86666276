// Stand-in for the maker's device library: Modbus data addresses.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.Modbus.Addresses
{
    /// <summary>
    /// Discrete inputs (1xxxxx): read-only bits.
    /// </summary>
    public class MonInputCoilsPrototype : MonModbusCoilsPrototype
    {
        public MonInputCoilsPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        protected override char AreaDigit => '1';
    }
}
