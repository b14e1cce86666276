// Stand-in for the maker's device library: IEC 60870-5 data addresses.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.IEC60870.Addresses.Control
{
    /// <summary>
    /// Base of the control direction addresses (commands sent to the station), with or without time tag;
    /// option ":SELECT" selects before it executes.
    /// </summary>
    public abstract class MonIEC60870ControlAddressPrototype : MonIEC60870DataAddressPrototype
    {
        private bool _selectBeforeExecute;

        protected MonIEC60870ControlAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        /// <summary>True sends a select command before the execute command (the S/E bit).</summary>
        public bool SelectBeforeExecute
        {
            get => _selectBeforeExecute;
            set => SetTextProperty(ref _selectBeforeExecute, value, nameof(SelectBeforeExecute));
        }

        protected override string OptionsText => SelectBeforeExecute ? ":SELECT" : string.Empty;

        protected override void ApplyOption(string option)
        {
            if (option == "SELECT") SelectBeforeExecute = true;
            else base.ApplyOption(option);
        }
    }
}
