// Stand-in for the maker's device library: Modbus data addresses.
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.Modbus.Addresses
{
    /// <summary>
    /// Base of the coil areas (single bits); a new coil address reads BOOL.
    /// </summary>
    public abstract class MonModbusCoilsPrototype : MonModbusDataAddressPrototype
    {
        protected MonModbusCoilsPrototype(MonPrototypeSettings settings) : base(settings)
        {
            DataType = MonDataType.Boolean;
        }
    }
}
