// Stand-in for the maker's device library: Modbus data addresses.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Runtime.DataAddress;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Devices.Modbus.Addresses
{
    /// <summary>
    /// Base of the four Modbus areas. Text form: area digit and 5-digit address, data type, element
    /// count when the type is an array or a string, and for registers the bit of a BOOL or the byte
    /// of a BYTE: "400100:DINT", "300010:WORD[]:8", "400001:BOOL.3", "400002:BYTE.MSB", "000005:BOOL".
    /// </summary>
    public abstract class MonModbusDataAddressPrototype : MonDataAddressPrototypeBase, IMonModbusDataAddressPrototype
    {
        private static readonly Regex Pattern = new(@"^\s*([0134])(\d{1,5})\s*:\s*([A-Za-z]+(?:\[\])?)(?:\s*:\s*(\d+))?(?:\s*\.\s*(\d+|MSB|LSB))?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private uint _startAddress;
        private uint _numberOfElements = 1;

        protected MonModbusDataAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        /// <summary>Leading digit of the area in the text form.</summary>
        protected abstract char AreaDigit { get; }

        [MonRangeValidation(0, 65535)]
        public uint StartAddress
        {
            get => _startAddress;
            set
            {
                if (ValidationEnabled) MonPropertyValidation.Validate(this, nameof(StartAddress), value);
                SetTextProperty(ref _startAddress, value, nameof(StartAddress));
            }
        }

        [MonRangeValidation(1, 65535)]
        public uint NumberOfElements
        {
            get => _numberOfElements;
            set
            {
                if (ValidationEnabled) MonPropertyValidation.Validate(this, nameof(NumberOfElements), value);
                SetTextProperty(ref _numberOfElements, value, nameof(NumberOfElements));
            }
        }

        public override string ToString()
        {
            var text = $"{AreaDigit}{StartAddress:00000}:{DataType?.Name}";
            if (DataType != null && (DataType.IsArray || DataType == MonDataType.String))
                text += ":" + NumberOfElements.ToString(CultureInfo.InvariantCulture);
            return text + SuffixText;
        }

        /// <summary>Bit or byte suffix of the text form ("" for coils).</summary>
        protected virtual string SuffixText => string.Empty;

        /// <summary>Takes the bit or byte suffix of the text form.</summary>
        protected virtual void ApplySuffix(string suffix)
        {
            if (!string.IsNullOrEmpty(suffix)) throw new FormatException("A coil address has no bit or byte part.");
        }

        /// <summary>
        /// Reads the text form (see the class summary) into the prototype of its area.
        /// </summary>
        public static IMonModbusDataAddressPrototype Parse(string text, MonPrototypeSettings settings)
        {
            var match = Pattern.Match(text ?? string.Empty);
            if (!match.Success)
                throw new FormatException($"'{text}' is not a Modbus address (e.g. 400100:DINT, 300010:WORD[]:8, 400001:BOOL.3, 000005:BOOL).");
            MonModbusDataAddressPrototype address = match.Groups[1].Value[0] switch
            {
                '0' => new MonOutputCoilsPrototype(settings),
                '1' => new MonInputCoilsPrototype(settings),
                '3' => new MonInternalRegisterPrototype(settings),
                _ => new MonHoldingRegisterPrototype(settings)
            };
            address.StartAddress = uint.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
            address.DataType = MonDataType.Parse(match.Groups[3].Value.ToUpperInvariant());
            if (match.Groups[4].Success)
                address.NumberOfElements = uint.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture);
            address.ApplySuffix(match.Groups[5].Success ? match.Groups[5].Value.ToUpperInvariant() : null);
            return address;
        }
    }
}
