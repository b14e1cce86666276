// Stand-in for the maker's device library: OPC UA client data addresses.
using System.Globalization;
using System;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Runtime.DataAddress;

namespace Briretec.Mos.Devices.OpcUaClient.Addresses
{
    /// <summary>
    /// Base of the OPC UA node addresses. Text form: the node id as OPC UA writes it, then the data type
    /// after the last colon: "ns=2;s=Line1/Speed:DINT", "ns=3;i=1001:FLOAT", "ns=2;g=&lt;guid&gt;:BOOL", "ns=2;b=&lt;base64&gt;:WORD".
    /// </summary>
    public abstract class MonOpcUaClientDataAddressPrototype : MonDataAddressPrototypeBase, IMonOpcUaClientDataAddressPrototype
    {
        private ushort _namespaceIndex;

        protected MonOpcUaClientDataAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        public ushort NamespaceIndex
        {
            get => _namespaceIndex;
            set => SetTextProperty(ref _namespaceIndex, value, nameof(NamespaceIndex));
        }

        /// <summary>Identifier part of the node id ("s=...", "i=...", "g=...", "b=...").</summary>
        protected abstract string IdentifierText { get; }

        public override string ToString() =>
            (NamespaceIndex != 0 ? $"ns={NamespaceIndex};" : string.Empty) + IdentifierText + ":" + DataType?.Name;

        /// <summary>
        /// Reads the text form (see the class summary); without a data type suffix the type stays the default.
        /// </summary>
        public static MonOpcUaClientDataAddressPrototype Parse(string text, MonPrototypeSettings settings)
        {
            var nodeText = (text ?? string.Empty).Trim();
            MonDataType dataType = null;
            var colon = nodeText.LastIndexOf(':');
            if (colon > 0 && MonDataType.TryParse(nodeText[(colon + 1)..].Trim().ToUpperInvariant(), out var parsed))
            {
                dataType = parsed;
                nodeText = nodeText[..colon].TrimEnd();
            }

            ushort ns = 0;
            if (nodeText.StartsWith("ns=", StringComparison.OrdinalIgnoreCase))
            {
                var semicolon = nodeText.IndexOf(';');
                if (semicolon < 0 || !ushort.TryParse(nodeText[3..semicolon], NumberStyles.None, CultureInfo.InvariantCulture, out ns))
                    throw new FormatException($"'{text}' has no valid namespace index (ns=N;).");
                nodeText = nodeText[(semicolon + 1)..];
            }

            if (nodeText.Length < 2 || nodeText[1] != '=')
                throw new FormatException($"'{text}' is not an OPC UA node id (e.g. ns=2;s=Line1/Speed:DINT or ns=3;i=1001:FLOAT).");
            var value = nodeText[2..];
            MonOpcUaClientDataAddressPrototype address = char.ToLowerInvariant(nodeText[0]) switch
            {
                's' => new MonOpcUaClientStringDataAddressPrototype(settings) { Address = value },
                'i' => new MonOpcUaClientNumericDataAddressPrototype(settings) { Address = uint.Parse(value, CultureInfo.InvariantCulture) },
                'g' => new MonOpcUaClientGuidDataAddressPrototype(settings) { Address = Guid.Parse(value) },
                'b' => new MonOpcUaClientOpaqueDataAddressPrototype(settings) { Address = Convert.FromBase64String(value) },
                _ => throw new FormatException($"'{nodeText[0]}=' is not an identifier kind (s, i, g or b).")
            };
            address.NamespaceIndex = ns;
            if (dataType != null) address.DataType = dataType;
            return address;
        }
    }
}
