// Stand-in for the maker's core library: data addresses of tags.
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Runtime.DataAddress
{
    /// <summary>
    /// Base of the concrete data addresses of every device kind: the same object serves as the
    /// prototype an editor or parser makes and, copied, as the address a tag holds. Derived classes
    /// override ToString() with the text their device's ParseAddress reads, and set their properties
    /// through <see cref="SetTextProperty{T}"/>.
    /// </summary>
    public abstract class MonDataAddressPrototypeBase : MonTrackingObject, IMonDataAddressPrototype, IMonDataAddressBase
    {
        private MonDataType _dataType = MonDataType.Word;

        /// <param name="settings">With Validation, setters refuse invalid values.</param>
        protected MonDataAddressPrototypeBase(MonPrototypeSettings settings)
        {
            Settings = settings;
        }

        public override MonObjectType ObjectType => MonObjectType.Item;

        public override MonIdBase GetId() => new MonTextId("DataAddress");

        public MonDataType DataType
        {
            get => _dataType;
            set => SetTextProperty(ref _dataType, value, nameof(DataType));
        }

        [JsonIgnore]
        public string DisplayText => ToString();

        protected bool ValidationEnabled => Settings.HasFlag(MonPrototypeSettings.Validation);

        /// <summary>
        /// A detached deep copy of this address.
        /// </summary>
        object IMonDataAddressBase.GetPrototype(MonPrototypeSettings settings) => GetPrototype(settings);

        /// <summary>
        /// Sets a property the address text depends on and announces DisplayText.
        /// </summary>
        protected void SetTextProperty<T>(ref T field, T value, string propertyName)
        {
            if (SetProperty(ref field, value, propertyName))
            {
                OnPropertyChanged(nameof(DisplayText));
            }
        }
    }
}
