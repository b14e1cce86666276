// Stand-in for the maker's store library: addresses of tags linked to an Influx connector.
using System;
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Runtime.DataAddress;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Stores.DataConnectors.Addresses;
using Newtonsoft.Json;

namespace Briretec.Mos.Stores.Influx.DataAddresses
{
    /// <summary>
    /// Address of a tag linked to an Influx connector: a field of the query result in the series
    /// given by the tag set; text "field:temperature;tag=host=a1;type=DOUBLE".
    /// </summary>
    public class MonInfluxConnectorTagAddressPrototype : MonDataAddressPrototypeBase, IMonInfluxConnectorTagAddressPrototype
    {
        private string _fieldKey = "value";
        private MonInfluxConnectorTagAddressTuplePrototype[] _tags = Array.Empty<MonInfluxConnectorTagAddressTuplePrototype>();

        [JsonConstructor]
        public MonInfluxConnectorTagAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
            DataType = MonDataType.Double;
        }

        /// <param name="tags">The tag set (kept as given).</param>
        public MonInfluxConnectorTagAddressPrototype(MonPrototypeSettings settings, MonInfluxConnectorTagAddressTuplePrototype[] tags) : this(settings)
        {
            _tags = tags ?? Array.Empty<MonInfluxConnectorTagAddressTuplePrototype>();
        }

        [MonBlankValidation]
        public string FieldKey
        {
            get => _fieldKey;
            set
            {
                if (ValidationEnabled) MonPropertyValidation.Validate(this, nameof(FieldKey), value);
                SetTextProperty(ref _fieldKey, value, nameof(FieldKey));
            }
        }

        [JsonIgnore]
        public IReadOnlyList<MonInfluxConnectorTagAddressTuplePrototype> ChildPrototypes => _tags;

        [JsonProperty("Tags")]
        private MonInfluxConnectorTagAddressTuplePrototype[] TagsJson
        {
            get => _tags;
            set => _tags = value ?? Array.Empty<MonInfluxConnectorTagAddressTuplePrototype>();
        }

        public override string ToString() =>
            MonConnectorAddressText.Join("field", FieldKey,
                _tags.Select(t => new KeyValuePair<string, string>("tag", t.TagKey + "=" + t.TagValue))
                     .Append(new KeyValuePair<string, string>("type", DataType?.Name ?? string.Empty)));

        /// <summary>
        /// Reads the text form; throws <see cref="FormatException"/> when it is not an Influx connector address.
        /// </summary>
        public static MonInfluxConnectorTagAddressPrototype Parse(string text, MonPrototypeSettings settings)
        {
            var (kind, main, options) = MonConnectorAddressText.Split(text);
            if (kind != "field")
                throw new FormatException($"\"{text}\" is not an Influx address; write field:NAME;tag=KEY=VALUE;type=TYPE.");
            try
            {
                var tags = options.Where(x => x.Key == "tag").Select(x =>
                {
                    var eq = x.Value.IndexOf('=');
                    if (eq <= 0) throw new FormatException($"\"{x.Value}\" is not a tag of the form key=value.");
                    return new MonInfluxConnectorTagAddressTuplePrototype(settings) { TagKey = x.Value[..eq].Trim(), TagValue = x.Value[(eq + 1)..] };
                }).ToArray();
                return new MonInfluxConnectorTagAddressPrototype(settings, tags)
                {
                    FieldKey = main.Trim(),
                    DataType = MonConnectorAddressText.ReadDataType(options, MonDataType.Double)
                };
            }
            catch (MonValidationException e)
            {
                throw new FormatException(e.Message, e);
            }
        }
    }
}
