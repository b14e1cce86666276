// Stand-in for the maker's device library: IEC 60870-5 data addresses.
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.IEC60870.Addresses.Monitor
{
    /// <summary>
    /// Measured value, scaled (M_ME_NB_1 / M_ME_TE_1, Int).
    /// </summary>
    public class MonScaledValueMonitorAddressPrototype : MonIEC60870MonitorAddressPrototype
    {
        public MonScaledValueMonitorAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
            DataType = MonDataType.Int;
        }

        protected override string AsduTypeWithoutTime => "M_ME_NB_1";

        protected override string AsduTypeWithTime => "M_ME_TE_1";
    }
}
