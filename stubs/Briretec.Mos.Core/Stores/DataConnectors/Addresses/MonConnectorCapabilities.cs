// Stand-in for the maker's store library: what each connector kind can address.
using System;
using System.Collections.Generic;
using Briretec.Mos.Stores.DataConnectors;

namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// The address kinds, key column types and column qualifiers a connector kind supports.
    /// </summary>
    public sealed class MonConnectorCapabilities
    {
        private static readonly Dictionary<MonConnectorType, MonConnectorCapabilities> All = new()
        {
            [MonConnectorType.Odbc] = new MonConnectorCapabilities(
                new[] { MonConnectorAddressType.Columnar, MonConnectorAddressType.Variable }, false,
                new[] { MonExpressionValueType.Text, MonExpressionValueType.Integer32, MonExpressionValueType.Integer64, MonExpressionValueType.Boolean },
                new[] { MonConnectorAddressQualifier.None, MonConnectorAddressQualifier.Timestamp, MonConnectorAddressQualifier.Tag }),
            [MonConnectorType.Postgres] = new MonConnectorCapabilities(
                new[] { MonConnectorAddressType.Columnar, MonConnectorAddressType.Variable }, true,
                new[] { MonExpressionValueType.Text, MonExpressionValueType.Integer32, MonExpressionValueType.Integer64, MonExpressionValueType.Boolean },
                new[] { MonConnectorAddressQualifier.None, MonConnectorAddressQualifier.Timestamp, MonConnectorAddressQualifier.Tag }),
            [MonConnectorType.Rest] = new MonConnectorCapabilities(
                new[] { MonConnectorAddressType.Columnar, MonConnectorAddressType.JsonPath, MonConnectorAddressType.XmlPath }, true,
                Array.Empty<MonExpressionValueType>(),
                new[] { MonConnectorAddressQualifier.None, MonConnectorAddressQualifier.Timestamp }),
            [MonConnectorType.Influx2X] = new MonConnectorCapabilities(
                new[] { MonConnectorAddressType.Columnar }, false,
                new[] { MonExpressionValueType.Text },
                new[] { MonConnectorAddressQualifier.None, MonConnectorAddressQualifier.Timestamp, MonConnectorAddressQualifier.Tag }),
            [MonConnectorType.Csv] = new MonConnectorCapabilities(
                new[] { MonConnectorAddressType.Columnar }, false,
                new[] { MonExpressionValueType.Text, MonExpressionValueType.Integer32, MonExpressionValueType.Integer64, MonExpressionValueType.Boolean },
                new[] { MonConnectorAddressQualifier.None, MonConnectorAddressQualifier.Timestamp }),
        };

        private MonConnectorCapabilities(IReadOnlyList<MonConnectorAddressType> addressTypes, bool isArraySupported,
            IReadOnlyList<MonExpressionValueType> columnTypes, IReadOnlyList<MonConnectorAddressQualifier> qualifiers)
        {
            SupportedAddressTypes = addressTypes;
            IsArraySupported = isArraySupported;
            SupportedColumnTypes = columnTypes;
            AllowedAddressQualifiers = qualifiers;
        }

        /// <summary>Address kinds the connector reads.</summary>
        public IReadOnlyList<MonConnectorAddressType> SupportedAddressTypes { get; }

        /// <summary>True when a columnar address may have an array data type.</summary>
        public bool IsArraySupported { get; }

        /// <summary>Types a key column of a columnar address may have.</summary>
        public IReadOnlyList<MonExpressionValueType> SupportedColumnTypes { get; }

        /// <summary>Qualifiers an address may have, in display order.</summary>
        public IReadOnlyList<MonConnectorAddressQualifier> AllowedAddressQualifiers { get; }

        /// <summary>The capabilities of a connector kind.</summary>
        public static MonConnectorCapabilities Find(MonConnectorType type) =>
            All.TryGetValue(type, out var result) ? result : throw new ArgumentOutOfRangeException(nameof(type));
    }
}
