// Stand-in for the maker's store library: addresses of tags linked to an Influx connector.
using System.ComponentModel;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Stores.Influx.DataAddresses
{
    /// <summary>
    /// One tag of the tag set of an Influx connector address: the series must have tag
    /// <see cref="TagKey"/> equal to <see cref="TagValue"/>.
    /// </summary>
    public class MonInfluxConnectorTagAddressTuplePrototype : MonTrackingObject
    {
        private string _tagKey = "tag";
        private string _tagValue = string.Empty;

        public MonInfluxConnectorTagAddressTuplePrototype(MonPrototypeSettings settings)
        {
            Settings = settings;
        }

        public override MonObjectType ObjectType => MonObjectType.Item;

        public override MonIdBase GetId() => new MonTextId("TagSetItem");

        [DisplayName("Key")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        [MonBlankValidation]
        public string TagKey
        {
            get => _tagKey;
            set
            {
                if (Settings.HasFlag(MonPrototypeSettings.Validation)) MonPropertyValidation.Validate(this, nameof(TagKey), value);
                SetProperty(ref _tagKey, value);
            }
        }

        [DisplayName("Value")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string TagValue
        {
            get => _tagValue;
            set => SetProperty(ref _tagValue, value ?? string.Empty);
        }
    }
}
