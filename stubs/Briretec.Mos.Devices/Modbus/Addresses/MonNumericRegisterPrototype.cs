// Stand-in for the maker's device library: Modbus data addresses.
using System;
using System.Globalization;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Devices.Modbus.Addresses
{
    /// <summary>
    /// Base of the register areas (16-bit words): adds the bit of a BOOL (".3") and the byte of a BYTE (".MSB"/".LSB")
    /// to the text form.
    /// </summary>
    public abstract class MonNumericRegisterPrototype : MonModbusDataAddressPrototype, IMonNumericRegister
    {
        private uint _bitIndex;
        private bool _isMsb;

        protected MonNumericRegisterPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        [MonRangeValidation(0, 15)]
        public uint BitIndex
        {
            get => _bitIndex;
            set
            {
                if (ValidationEnabled) MonPropertyValidation.Validate(this, nameof(BitIndex), value);
                SetTextProperty(ref _bitIndex, value, nameof(BitIndex));
            }
        }

        public bool IsMsb
        {
            get => _isMsb;
            set => SetTextProperty(ref _isMsb, value, nameof(IsMsb));
        }

        protected override string SuffixText =>
            DataType == MonDataType.Boolean ? "." + BitIndex.ToString(CultureInfo.InvariantCulture)
            : DataType == MonDataType.Byte ? (IsMsb ? ".MSB" : ".LSB")
            : string.Empty;

        protected override void ApplySuffix(string suffix)
        {
            if (suffix == null) return;
            if (suffix == "MSB" || suffix == "LSB")
            {
                if (DataType != MonDataType.Byte) throw new FormatException("MSB/LSB is given for BYTE values only.");
                IsMsb = suffix == "MSB";
            }
            else
            {
                if (DataType != MonDataType.Boolean) throw new FormatException("A bit index is given for BOOL values only.");
                BitIndex = uint.Parse(suffix, CultureInfo.InvariantCulture);
            }
        }
    }
}
