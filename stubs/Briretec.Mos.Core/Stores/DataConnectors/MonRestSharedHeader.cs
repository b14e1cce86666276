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
    /// An HTTP header a REST channel sends with every request of its requesters. Edits are tracked once it belongs to a device.
    /// </summary>
    public class MonRestSharedHeader : MonTrackingObject, IMonRestSharedHeader
    {
        private MonUidId _id = MonUidId.New();
        private string _header = "x-header";
        private string _text = "";

        public override MonObjectType ObjectType => MonObjectType.Item;

        public MonUidId ID
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public override MonIdBase GetId() => ID;

        [DisplayName("Header")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        [MonBlankValidation]
        public string Header
        {
            get => _header;
            set
            {
                MonPropertyValidation.Validate(this, nameof(Header), value);
                SetProperty(ref _header, value);
            }
        }

        [DisplayName("Value")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value ?? string.Empty);
        }
    }
}
