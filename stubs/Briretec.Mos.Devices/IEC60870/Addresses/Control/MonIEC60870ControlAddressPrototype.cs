// Stand-in for the maker's device library: IEC 60870-5 data addresses.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.IEC60870.Addresses.Control
{
    /// <summary>
    /// Base of the control direction addresses (commands sent to the station), with or without time tag.
    /// </summary>
    public abstract class MonIEC60870ControlAddressPrototype : MonIEC60870DataAddressPrototype
    {
        private bool _useTimestamp;

        protected MonIEC60870ControlAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        /// <summary>True sends the command with a time tag (the "_T" ASDU type).</summary>
        public bool UseTimestamp
        {
            get => _useTimestamp;
            set => SetTextProperty(ref _useTimestamp, value, nameof(UseTimestamp));
        }

        public override string AsduType => UseTimestamp ? AsduTypeWithTime : AsduTypeWithoutTime;

        protected abstract string AsduTypeWithoutTime { get; }

        protected abstract string AsduTypeWithTime { get; }
    }
}
