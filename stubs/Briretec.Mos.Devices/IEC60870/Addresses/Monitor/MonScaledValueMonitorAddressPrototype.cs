// Stand-in for the maker's device library: IEC 60870-5 data addresses.
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.IEC60870.Addresses.Monitor
{
    /// <summary>
    /// Measured value, scaled (M_ME_NB_1, Int).
    /// </summary>
    public class MonScaledValueMonitorAddressPrototype : MonIEC60870MonitorAddressPrototype
    {
        public MonScaledValueMonitorAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
            DataType = MonDataType.Int;
        }

        public override string AsduType => "M_ME_NB_1";
    }
}
