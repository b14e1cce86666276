// Stand-in for the maker's store library: connector channels and requesters.
using System.ComponentModel;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// An XML namespace of a REST requester's namespace table: the prefix XPath addresses use for the URI. Edits are tracked once it belongs to a device.
    /// </summary>
    public class MonNsTableItem : MonTrackingObject, IMonNsTableItem
    {
        private MonUidId _id = MonUidId.New();
        private string _prefix = "ns";
        private string _uri = "urn:example";

        public override MonObjectType ObjectType => MonObjectType.Item;

        public MonUidId ID
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public override MonIdBase GetId() => ID;

        [DisplayName("Prefix")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        [MonBlankValidation]
        public string Prefix
        {
            get => _prefix;
            set
            {
                MonPropertyValidation.Validate(this, nameof(Prefix), value);
                SetProperty(ref _prefix, value);
            }
        }

        [DisplayName("URI")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string Uri
        {
            get => _uri;
            set => SetProperty(ref _uri, value ?? string.Empty);
        }
    }
}
