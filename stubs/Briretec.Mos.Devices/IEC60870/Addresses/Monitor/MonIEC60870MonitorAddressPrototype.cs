// Stand-in for the maker's device library: IEC 60870-5 data addresses.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.IEC60870.Addresses.Monitor
{
    /// <summary>
    /// Base of the monitor direction addresses (values sent by the station); option ":POLL" reads by polling.
    /// </summary>
    public abstract class MonIEC60870MonitorAddressPrototype : MonIEC60870DataAddressPrototype
    {
        private MonIEC60870ReadMode _readMode;

        protected MonIEC60870MonitorAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        public MonIEC60870ReadMode ReadMode
        {
            get => _readMode;
            set => SetTextProperty(ref _readMode, value, nameof(ReadMode));
        }

        protected override string OptionsText => ReadMode == MonIEC60870ReadMode.ByPolling ? ":POLL" : string.Empty;

        protected override void ApplyOption(string option)
        {
            if (option == "POLL") ReadMode = MonIEC60870ReadMode.ByPolling;
            else base.ApplyOption(option);
        }
    }
}
