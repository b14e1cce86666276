// Stand-in for the maker's device library: IEC 60870-5 data addresses.
using System;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.IEC60870.Addresses.Control
{
    /// <summary>
    /// Single command (C_SC_NA_1 / C_SC_TA_1, Boolean); options ":SHORT", ":LONG", ":PERSISTENT" give the qualifier.
    /// </summary>
    public class MonSingleCommandControlAddressPrototype : MonIEC60870ControlAddressPrototype
    {
        private MonIEC60870CommandQualifier _qualifier;

        public MonSingleCommandControlAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
            DataType = MonDataType.Boolean;
        }

        protected override string AsduTypeWithoutTime => "C_SC_NA_1";

        protected override string AsduTypeWithTime => "C_SC_TA_1";

        public MonIEC60870CommandQualifier Qualifier
        {
            get => _qualifier;
            set => SetTextProperty(ref _qualifier, value, nameof(Qualifier));
        }

        protected override string OptionsText =>
            base.OptionsText + (Qualifier == MonIEC60870CommandQualifier.None ? string.Empty : ":" + Qualifier.ToString().ToUpperInvariant());

        protected override void ApplyOption(string option)
        {
            if (option is "SHORT" or "LONG" or "PERSISTENT") Qualifier = Enum.Parse<MonIEC60870CommandQualifier>(option, true);
            else base.ApplyOption(option);
        }
    }
}
