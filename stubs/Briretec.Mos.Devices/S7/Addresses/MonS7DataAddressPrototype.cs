// Stand-in for the maker's device library: S7 data addresses.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Runtime.DataAddress;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Devices.S7.Addresses
{
    /// <summary>
    /// Base of the S7 area addresses. Text form: area (I, Q, M or DB&lt;n&gt;.) and byte offset, data type,
    /// element count for arrays and strings, bit of a BOOL: "DB1.10:DINT", "M10:BOOL.3", "I0:BYTE", "Q4:WORD[]:8".
    /// </summary>
    public abstract class MonS7DataAddressPrototype : MonDataAddressPrototypeBase, IMonS7DataAddress
    {
        private static readonly Regex Pattern = new(@"^\s*(?:DB(\d+)\.|([IQM]))(\d+)\s*:\s*([A-Za-z]+(?:\[\])?)(?:\s*:\s*(\d+))?(?:\s*\.\s*(\d+))?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private uint _startAddress;
        private uint _numberOfElements = 1;
        private uint _bitIndex;

        protected MonS7DataAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        public abstract MonS7MemoryType MemoryType { get; }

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

        [MonRangeValidation(0, 7)]
        public uint BitIndex
        {
            get => _bitIndex;
            set
            {
                if (ValidationEnabled) MonPropertyValidation.Validate(this, nameof(BitIndex), value);
                SetTextProperty(ref _bitIndex, value, nameof(BitIndex));
            }
        }

        /// <summary>Area part of the text form ("M", "DB1." ...).</summary>
        protected abstract string AreaText { get; }

        public override string ToString()
        {
            var text = $"{AreaText}{StartAddress}:{DataType?.Name}";
            if (DataType != null && (DataType.IsArray || DataType == MonDataType.String))
                text += ":" + NumberOfElements.ToString(CultureInfo.InvariantCulture);
            if (DataType == MonDataType.Boolean)
                text += "." + BitIndex.ToString(CultureInfo.InvariantCulture);
            return text;
        }

        /// <summary>
        /// Reads the text form (see the class summary) into the prototype of its area.
        /// </summary>
        public static MonS7DataAddressPrototype Parse(string text, MonPrototypeSettings settings)
        {
            var match = Pattern.Match(text ?? string.Empty);
            if (!match.Success)
                throw new FormatException($"'{text}' is not an S7 address (e.g. DB1.10:DINT, M10:BOOL.3, I0:BYTE, Q4:WORD[]:8).");
            MonS7DataAddressPrototype address;
            if (match.Groups[1].Success)
            {
                var db = new MonS7DataBlockAddressPrototype(settings);
                db.DbNumber = ushort.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                address = db;
            }
            else
            {
                address = char.ToUpperInvariant(match.Groups[2].Value[0]) switch
                {
                    'I' => new MonS7InputAddressPrototype(settings),
                    'Q' => new MonS7OutputAddressPrototype(settings),
                    _ => new MonS7MerkerAddressPrototype(settings)
                };
            }

            address.StartAddress = uint.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture);
            address.DataType = MonDataType.Parse(match.Groups[4].Value.ToUpperInvariant());
            if (match.Groups[5].Success)
                address.NumberOfElements = uint.Parse(match.Groups[5].Value, CultureInfo.InvariantCulture);
            if (match.Groups[6].Success)
            {
                if (address.DataType != MonDataType.Boolean) throw new FormatException("A bit index is given for BOOL values only.");
                address.BitIndex = uint.Parse(match.Groups[6].Value, CultureInfo.InvariantCulture);
            }

            return address;
        }
    }
}
