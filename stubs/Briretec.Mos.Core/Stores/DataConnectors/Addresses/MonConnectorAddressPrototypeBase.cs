// Stand-in for the maker's store library: connector addresses.
using System;
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Runtime.DataAddress;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// Base of the connector addresses: connector kind, qualifier and the text form
    /// "kind:main;option=value...;qualifier=Q;type=T" (see <see cref="MonConnectorAddressText"/>).
    /// </summary>
    public abstract class MonConnectorAddressPrototypeBase : MonDataAddressPrototypeBase, IMonSpecificConnectorAddressPrototype
    {
        private MonConnectorAddressQualifier _qualifier;

        protected MonConnectorAddressPrototypeBase(MonPrototypeSettings settings, MonConnectorType connectorType) : base(settings)
        {
            ConnectorType = connectorType;
            DataType = MonDataType.Double;
        }

        /// <summary>Set by the constructor (JSON passes it back there).</summary>
        public MonConnectorType ConnectorType { get; }

        public abstract MonConnectorAddressType AddressType { get; }

        /// <summary>Role of the value; with validation only the qualifiers the connector allows.</summary>
        public MonConnectorAddressQualifier Qualifier
        {
            get => _qualifier;
            set
            {
                if (ValidationEnabled && !MonConnectorCapabilities.Find(ConnectorType).AllowedAddressQualifiers.Contains(value))
                    throw new MonValidationException(GetType().GetProperty(nameof(Qualifier)), $"A {ConnectorType} address cannot have the qualifier {value}.");
                SetTextProperty(ref _qualifier, value, nameof(Qualifier));
            }
        }

        /// <summary>The kind word of the text form ("column", "variable", "jsonpath", "xpath").</summary>
        public static string GetKindWord(MonConnectorAddressType type) => type switch
        {
            MonConnectorAddressType.Columnar => "column",
            MonConnectorAddressType.Variable => "variable",
            MonConnectorAddressType.JsonPath => "jsonpath",
            _ => "xpath"
        };

        public override string ToString()
        {
            var options = GetOptions().ToList();
            if (Qualifier != MonConnectorAddressQualifier.None)
                options.Add(new("qualifier", Qualifier.ToString()));
            options.Add(new("type", DataType?.Name ?? string.Empty));
            return MonConnectorAddressText.Join(GetKindWord(AddressType), MainText, options);
        }

        /// <summary>The part after "kind:".</summary>
        protected abstract string MainText { get; }

        /// <summary>Options of the kind, written before qualifier and type.</summary>
        protected virtual IEnumerable<KeyValuePair<string, string>> GetOptions() => Enumerable.Empty<KeyValuePair<string, string>>();

        /// <summary>Reads the main part and the options of the kind (qualifier and type are read by the caller).</summary>
        protected internal abstract void ReadText(string main, IList<KeyValuePair<string, string>> options);
    }
}
