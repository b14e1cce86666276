// Stand-in for the maker's device library: IEC 60870-5 data addresses.
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.IEC60870.Addresses.Control
{
    /// <summary>
    /// Set-point command, short floating point (C_SE_NC_1 / C_SE_TC_1, Float).
    /// </summary>
    public class MonFloatSetpointControlAddressPrototype : MonIEC60870ControlAddressPrototype
    {
        public MonFloatSetpointControlAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
            DataType = MonDataType.Float;
        }

        protected override string AsduTypeWithoutTime => "C_SE_NC_1";

        protected override string AsduTypeWithTime => "C_SE_TC_1";
    }
}
