// Stand-in for the maker's device library: SNMP data addresses.
using System;
using System.Globalization;
using System.Linq;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Runtime.DataAddress;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Devices.Snmp.Addresses
{
    /// <summary>
    /// Address of a value read by an SNMP GET request. Text form: dotted OID and data type, "1.3.6.1.2.1.1.3.0:DWORD".
    /// </summary>
    public class MonSnmpRequestDataAddressPrototype : MonDataAddressPrototypeBase, IMonCommonSnmpRequestDataAddress
    {
        private uint[] _oid = { 1, 3, 6, 1, 2, 1, 1, 1, 0 };

        public MonSnmpRequestDataAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
            DataType = MonDataType.String;
        }

        /// <summary>At least two numbers when validating.</summary>
        public uint[] Oid
        {
            get => _oid;
            set
            {
                if (ValidationEnabled && (value == null || value.Length < 2))
                    throw new MonValidationException(GetType().GetProperty(nameof(Oid)), "An OID has at least two numbers (e.g. 1.3.6.1.2.1.1.3.0).");
                SetTextProperty(ref _oid, value, nameof(Oid));
            }
        }

        public override string ToString() =>
            string.Join(".", (Oid ?? Array.Empty<uint>()).Select(x => x.ToString(CultureInfo.InvariantCulture))) + ":" + DataType?.Name;

        /// <summary>
        /// Reads the text form; without ":TYPE" the data type stays STRING.
        /// </summary>
        public static MonSnmpRequestDataAddressPrototype Parse(string text, MonPrototypeSettings settings)
        {
            var parts = (text ?? string.Empty).Trim().Split(':');
            if (parts.Length > 2 || parts[0].Length == 0)
                throw new FormatException($"'{text}' is not an SNMP address (e.g. 1.3.6.1.2.1.1.3.0:DWORD).");
            var address = new MonSnmpRequestDataAddressPrototype(settings);
            try
            {
                address.Oid = parts[0].Trim().TrimStart('.').Split('.').Select(x => uint.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();
            }
            catch (OverflowException)
            {
                throw new FormatException($"'{parts[0]}' is not an OID.");
            }

            if (parts.Length == 2)
                address.DataType = MonDataType.Parse(parts[1].Trim().ToUpperInvariant());
            return address;
        }
    }
}
