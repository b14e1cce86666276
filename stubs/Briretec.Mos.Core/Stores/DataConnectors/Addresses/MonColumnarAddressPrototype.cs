// Stand-in for the maker's store library: connector addresses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Validation;
using Newtonsoft.Json;

namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// Address of a column of the rows a requester reads; text
    /// "column:value;mode=LastOnly;row=0;key=station:Text:A1;type=DOUBLE" (row only for cursor modes that use it).
    /// </summary>
    public class MonColumnarAddressPrototype : MonConnectorAddressPrototypeBase, IMonColumnarAddressPrototype
    {
        private string _valueColumn = "value";
        private MonDataSetAddressCursorMode _cursorMode = MonDataSetAddressCursorMode.LastOnly;
        private int _rowIndex;
        private List<MonColumnarAddressKey> _keys = new();

        public MonColumnarAddressPrototype(MonPrototypeSettings settings, MonConnectorType connectorType) : base(settings, connectorType)
        {
        }

        public override MonConnectorAddressType AddressType => MonConnectorAddressType.Columnar;

        [MonBlankValidation]
        public string ValueColumn
        {
            get => _valueColumn;
            set
            {
                if (ValidationEnabled) MonPropertyValidation.Validate(this, nameof(ValueColumn), value);
                SetTextProperty(ref _valueColumn, value, nameof(ValueColumn));
            }
        }

        public MonDataSetAddressCursorMode CursorMode
        {
            get => _cursorMode;
            set => SetTextProperty(ref _cursorMode, value, nameof(CursorMode));
        }

        [MonRangeValidation(0, int.MaxValue)]
        public int RowIndex
        {
            get => _rowIndex;
            set
            {
                if (ValidationEnabled) MonPropertyValidation.Validate(this, nameof(RowIndex), value);
                SetTextProperty(ref _rowIndex, value, nameof(RowIndex));
            }
        }

        [JsonIgnore]
        public IReadOnlyList<MonColumnarAddressKey> Keys => _keys;

        [JsonProperty("Keys")]
        private MonColumnarAddressKey[] KeysJson
        {
            get => _keys.ToArray();
            set => _keys = new List<MonColumnarAddressKey>(value ?? Array.Empty<MonColumnarAddressKey>());
        }

        /// <summary>True when <see cref="RowIndex"/> takes part in the cursor mode.</summary>
        public static bool UsesRowIndex(MonDataSetAddressCursorMode mode) =>
            mode is MonDataSetAddressCursorMode.IndexOnly or MonDataSetAddressCursorMode.IndexOnlyOrLast
                or MonDataSetAddressCursorMode.Qualifier or MonDataSetAddressCursorMode.PathName;

        public MonColumnarAddressKey AddKey(MonExpressionValueType valueType)
        {
            if (!MonConnectorCapabilities.Find(ConnectorType).SupportedColumnTypes.Contains(valueType))
                throw new ArgumentException($"A {ConnectorType} address cannot have {valueType} keys.");
            var name = "key";
            for (var i = 2; _keys.Any(k => k.ColumnName == name); i++) name = "key" + i;
            var key = new MonColumnarAddressKey { ColumnName = name, ValueType = valueType };
            _keys.Add(key);
            OnPropertyChanged(nameof(Keys));
            OnPropertyChanged(nameof(DisplayText));
            return key;
        }

        public void RemoveKeys(IEnumerable<MonColumnarAddressKey> keys)
        {
            foreach (var key in keys.ToArray()) _keys.Remove(key);
            OnPropertyChanged(nameof(Keys));
            OnPropertyChanged(nameof(DisplayText));
        }

        protected override string MainText => ValueColumn;

        protected override IEnumerable<KeyValuePair<string, string>> GetOptions()
        {
            yield return new("mode", CursorMode.ToString());
            if (UsesRowIndex(CursorMode)) yield return new("row", RowIndex.ToString(CultureInfo.InvariantCulture));
            foreach (var key in _keys)
                yield return new("key", $"{key.ColumnName}:{key.ValueType}:{key.Value}");
        }

        protected internal override void ReadText(string main, IList<KeyValuePair<string, string>> options)
        {
            ValueColumn = main.Trim();
            CursorMode = MonConnectorAddressText.ReadEnum(options, "mode", MonDataSetAddressCursorMode.LastOnly);
            var row = options.LastOrDefault(x => x.Key == "row").Value;
            if (row != null)
                RowIndex = int.TryParse(row, NumberStyles.Integer, CultureInfo.InvariantCulture, out var index) ? index : throw new FormatException($"\"{row}\" is not a row index.");
            foreach (var text in options.Where(x => x.Key == "key").Select(x => x.Value))
            {
                var parts = text.Split(':', 3);
                if (parts.Length != 3 || !Enum.TryParse<MonExpressionValueType>(parts[1], true, out var type))
                    throw new FormatException($"\"{text}\" is not a key of the form column:Text|Integer32|Integer64|Boolean:value.");
                AddKey(type).ColumnName = parts[0].Trim();
                _keys[^1].Value = parts[2];
            }
        }
    }
}
