// Stand-in for the maker's store library: connector addresses.
using System;
using System.Linq;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// Makes the connector addresses a kind of connector supports: defaults for the editors and
    /// the addresses read from text (the requesters' ParseAddress).
    /// </summary>
    public static class MonConnectorAddressFactory
    {
        /// <summary>
        /// A default address of <paramref name="type"/>, or null when the connector does not support that kind.
        /// </summary>
        public static MonConnectorAddressPrototypeBase Create(MonConnectorType connector, MonConnectorAddressType type, MonPrototypeSettings settings)
        {
            if (!MonConnectorCapabilities.Find(connector).SupportedAddressTypes.Contains(type))
                return null;
            return type switch
            {
                MonConnectorAddressType.Columnar => new MonColumnarAddressPrototype(settings, connector),
                MonConnectorAddressType.Variable => new MonVariableAddressPrototype(settings, connector),
                MonConnectorAddressType.JsonPath => new MonJsonPathDataAddressPrototype(settings, connector),
                _ => new MonXmlPathDataAddressPrototype(settings, connector)
            };
        }

        /// <summary>
        /// Reads the text form of a connector address (see <see cref="MonConnectorAddressText"/>).
        /// Throws <see cref="FormatException"/> when the text is not an address the connector supports.
        /// </summary>
        public static MonConnectorAddressPrototypeBase Parse(string text, MonConnectorType connector, MonPrototypeSettings settings)
        {
            var (kind, main, options) = MonConnectorAddressText.Split(text);
            var type = Enum.GetValues<MonConnectorAddressType>().Where(t => MonConnectorAddressPrototypeBase.GetKindWord(t) == kind).Cast<MonConnectorAddressType?>().FirstOrDefault()
                       ?? throw new FormatException($"\"{kind}\" is not an address kind; use column, variable, jsonpath or xpath.");
            var capabilities = MonConnectorCapabilities.Find(connector);
            var address = Create(connector, type, settings)
                          ?? throw new FormatException($"A {connector} connector does not support {type} addresses; use {string.Join(" or ", capabilities.SupportedAddressTypes.Select(MonConnectorAddressPrototypeBase.GetKindWord))}.");
            try
            {
                address.ReadText(main, options);
                address.Qualifier = MonConnectorAddressText.ReadEnum(options, "qualifier", MonConnectorAddressQualifier.None);
                if (!capabilities.AllowedAddressQualifiers.Contains(address.Qualifier))
                    throw new FormatException($"A {connector} address cannot have the qualifier {address.Qualifier}.");
                address.DataType = MonConnectorAddressText.ReadDataType(options, MonDataType.Double);
                if (address.DataType.IsArray && type == MonConnectorAddressType.Columnar && !capabilities.IsArraySupported)
                    throw new FormatException($"A {connector} columnar address cannot have an array type.");
            }
            catch (Exception e) when (e is not FormatException)
            {
                throw new FormatException(e.Message, e);
            }
            return address;
        }
    }
}
