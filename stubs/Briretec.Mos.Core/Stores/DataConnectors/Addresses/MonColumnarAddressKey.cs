// Stand-in for the maker's store library: connector addresses.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// Key column of a columnar address: only rows whose column equals the value are read.
    /// The value is kept as invariant text that must read as <see cref="ValueType"/>.
    /// </summary>
    public class MonColumnarAddressKey
    {
        private string _value = string.Empty;
        private MonExpressionValueType _valueType;

        public string ColumnName { get; set; } = "key";

        public MonExpressionValueType ValueType
        {
            get => _valueType;
            set
            {
                _valueType = value;
                if (!TryRead(_value, value, out _)) _value = DefaultText(value);
            }
        }

        /// <summary>Text of the value; throws <see cref="FormatException"/> when it does not read as <see cref="ValueType"/>.</summary>
        public string Value
        {
            get => _value;
            set => _value = TryRead(value ?? string.Empty, ValueType, out _) ? value ?? string.Empty
                : throw new FormatException($"\"{value}\" is not a {ValueType} value.");
        }

        /// <summary>The value as string, int, long or bool.</summary>
        [JsonIgnore]
        public object TypedValue => TryRead(_value, ValueType, out var v) ? v : null;

        /// <summary>The key as SQL condition, e.g. "station" = 'A1'.</summary>
        public string AsText(IMonExpressionDisplayOptions options) =>
            MonExpressionDisplayOptions.QuoteIdentifier(options, ColumnName) + " = " + MonExpressionDisplayOptions.FormatLiteral(options, TypedValue, ValueType);

        /// <summary>Text of the default value of a type ("", 0, false).</summary>
        public static string DefaultText(MonExpressionValueType type) => type switch
        {
            MonExpressionValueType.Text => string.Empty,
            MonExpressionValueType.Boolean => "false",
            _ => "0"
        };

        private static bool TryRead(string text, MonExpressionValueType type, out object value)
        {
            var ok = true;
            switch (type)
            {
                case MonExpressionValueType.Integer32: ok = int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i); value = i; break;
                case MonExpressionValueType.Integer64: ok = long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l); value = l; break;
                case MonExpressionValueType.Boolean: ok = bool.TryParse(text, out var b); value = b; break;
                default: value = text; break;
            }
            return ok;
        }
    }
}
