// Stand-in for the maker's device library: IEC 60870-5 data addresses.
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.IEC60870.Addresses.Monitor
{
    /// <summary>
    /// Single-point information (M_SP_NA_1 / M_SP_TB_1, Boolean).
    /// </summary>
    public class MonBooleanValueMonitorAddressPrototype : MonIEC60870MonitorAddressPrototype
    {
        public MonBooleanValueMonitorAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
            DataType = MonDataType.Boolean;
        }

        protected override string AsduTypeWithoutTime => "M_SP_NA_1";

        protected override string AsduTypeWithTime => "M_SP_TB_1";
    }
}
