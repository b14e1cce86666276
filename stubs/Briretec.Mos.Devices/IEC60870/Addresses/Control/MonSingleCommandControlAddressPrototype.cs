// Stand-in for the maker's device library: IEC 60870-5 data addresses.
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.IEC60870.Addresses.Control
{
    /// <summary>
    /// Single command (C_SC_NA_1 / C_SC_TA_1, Boolean).
    /// </summary>
    public class MonSingleCommandControlAddressPrototype : MonIEC60870ControlAddressPrototype
    {
        public MonSingleCommandControlAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
            DataType = MonDataType.Boolean;
        }

        protected override string AsduTypeWithoutTime => "C_SC_NA_1";

        protected override string AsduTypeWithTime => "C_SC_TA_1";
    }
}
