// Stand-in for the maker's device library: IEC 60870-5 data addresses.
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.IEC60870.Addresses.Monitor
{
    /// <summary>
    /// Measured value, short floating point (M_ME_NC_1 / M_ME_TF_1, Float).
    /// </summary>
    public class MonFloatValueMonitorAddressPrototype : MonIEC60870MonitorAddressPrototype
    {
        public MonFloatValueMonitorAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
            DataType = MonDataType.Float;
        }

        protected override string AsduTypeWithoutTime => "M_ME_NC_1";

        protected override string AsduTypeWithTime => "M_ME_TF_1";
    }
}
