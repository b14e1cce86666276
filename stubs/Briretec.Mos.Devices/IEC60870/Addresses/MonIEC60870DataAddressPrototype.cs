// Stand-in for the maker's device library: IEC 60870-5 data addresses.
using System;
using System.Collections.Generic;
using System.Globalization;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Runtime.DataAddress;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Devices.IEC60870.Addresses.Control;
using Briretec.Mos.Devices.IEC60870.Addresses.Monitor;

namespace Briretec.Mos.Devices.IEC60870.Addresses
{
    /// <summary>
    /// Base of the IEC 60870-5 addresses; the ASDU type fixes the data type and the time tag. Text form:
    /// ASDU type and information object address, then the options of the direction (":POLL" for a monitored
    /// value read by polling; ":SELECT" and a qualifier for a command): "M_SP_NA_1:100", "M_ME_NC_1:2001:POLL",
    /// "C_SC_TA_1:300:SELECT:SHORT".
    /// </summary>
    public abstract class MonIEC60870DataAddressPrototype : MonDataAddressPrototypeBase, IMonIOADataAddressPrototype
    {
        private static readonly Dictionary<string, Func<MonPrototypeSettings, MonIEC60870DataAddressPrototype>> Kinds =
            new(StringComparer.OrdinalIgnoreCase)
            {
                ["M_SP_NA_1"] = s => new MonBooleanValueMonitorAddressPrototype(s),
                ["M_SP_TB_1"] = s => new MonBooleanValueMonitorAddressPrototype(s) { UseTimestamp = true },
                ["M_ME_NB_1"] = s => new MonScaledValueMonitorAddressPrototype(s),
                ["M_ME_TE_1"] = s => new MonScaledValueMonitorAddressPrototype(s) { UseTimestamp = true },
                ["M_ME_NC_1"] = s => new MonFloatValueMonitorAddressPrototype(s),
                ["M_ME_TF_1"] = s => new MonFloatValueMonitorAddressPrototype(s) { UseTimestamp = true },
                ["C_SC_NA_1"] = s => new MonSingleCommandControlAddressPrototype(s),
                ["C_SC_TA_1"] = s => new MonSingleCommandControlAddressPrototype(s) { UseTimestamp = true },
                ["C_SE_NC_1"] = s => new MonFloatSetpointControlAddressPrototype(s),
                ["C_SE_TC_1"] = s => new MonFloatSetpointControlAddressPrototype(s) { UseTimestamp = true },
            };

        private uint _ioa;
        private bool _useTimestamp;

        protected MonIEC60870DataAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        /// <summary>The ASDU type names the parser knows.</summary>
        public static IEnumerable<string> AsduTypes => Kinds.Keys;

        /// <summary>True for the ASDU type with a CP56Time2a time tag (the "_T" type).</summary>
        public bool UseTimestamp
        {
            get => _useTimestamp;
            set => SetTextProperty(ref _useTimestamp, value, nameof(UseTimestamp));
        }

        public string AsduType => UseTimestamp ? AsduTypeWithTime : AsduTypeWithoutTime;

        protected abstract string AsduTypeWithoutTime { get; }

        protected abstract string AsduTypeWithTime { get; }

        [MonRangeValidation(0, 16777215)]
        public uint IOA
        {
            get => _ioa;
            set
            {
                if (ValidationEnabled) MonPropertyValidation.Validate(this, nameof(IOA), value);
                SetTextProperty(ref _ioa, value, nameof(IOA));
            }
        }

        /// <summary>Options after the IOA in the text form (with the leading colon), "" for none.</summary>
        protected virtual string OptionsText => string.Empty;

        /// <summary>Takes one option of the text form.</summary>
        protected virtual void ApplyOption(string option) =>
            throw new FormatException($"'{option}' is not an option of {AsduType}.");

        public override string ToString() => $"{AsduType}:{IOA.ToString(CultureInfo.InvariantCulture)}{OptionsText}";

        /// <summary>
        /// Reads the text form (see the class summary) into the prototype of its ASDU type.
        /// </summary>
        public static MonIEC60870DataAddressPrototype Parse(string text, MonPrototypeSettings settings)
        {
            var parts = (text ?? string.Empty).Split(':');
            if (parts.Length < 2 || !Kinds.TryGetValue(parts[0].Trim(), out var create)
                                 || !uint.TryParse(parts[1].Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out var ioa))
                throw new FormatException($"'{text}' is not an IEC 60870 address (e.g. M_SP_NA_1:100, M_ME_NC_1:2001:POLL, C_SC_NA_1:300; types {string.Join(", ", Kinds.Keys)}).");
            var address = create(settings);
            address.IOA = ioa;
            for (var i = 2; i < parts.Length; i++)
                address.ApplyOption(parts[i].Trim().ToUpperInvariant());
            return address;
        }
    }
}
