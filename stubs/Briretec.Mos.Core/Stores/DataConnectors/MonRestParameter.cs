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
    /// A parameter a REST requester sends, as query parameter or HTTP header. Edits are tracked once it belongs to a device.
    /// </summary>
    public class MonRestParameter : MonTrackingObject, IMonRestParameter
    {
        private MonUidId _id = MonUidId.New();
        private string _name = "param";
        private string _value = "";
        private MonRestParameterKind _kind;

        public override MonObjectType ObjectType => MonObjectType.Item;

        public MonUidId ID
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public override MonIdBase GetId() => ID;

        [DisplayName("Name")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        [MonBlankValidation]
        public string Name
        {
            get => _name;
            set
            {
                MonPropertyValidation.Validate(this, nameof(Name), value);
                SetProperty(ref _name, value);
            }
        }

        [DisplayName("Value")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string Value
        {
            get => _value;
            set => SetProperty(ref _value, value ?? string.Empty);
        }

        [DisplayName("Kind")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonRestParameterKind Kind
        {
            get => _kind;
            set => SetProperty(ref _kind, value);
        }
    }
}
