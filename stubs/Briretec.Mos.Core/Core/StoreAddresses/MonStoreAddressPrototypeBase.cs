// Stand-in for the maker's core library: addresses of time series in their store.
using Briretec.Mos.Core.ObjectModel;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.StoreAddresses
{
    /// <summary>
    /// Base of the store addresses: a tracked object held by its time series (replaced as a whole
    /// by MonTimeSeries.SetStoreAddress); GetPrototype gives a detached copy.
    /// </summary>
    public abstract class MonStoreAddressPrototypeBase : MonTrackingObject, IMonStoreAddressPrototype
    {
        /// <param name="settings">With Validation, setters check their values.</param>
        protected MonStoreAddressPrototypeBase(MonPrototypeSettings settings)
        {
            Settings = settings;
        }

        public override MonObjectType ObjectType => MonObjectType.Item;

        public override MonIdBase GetId() => new MonTextId("StoreAddress");

        [JsonIgnore]
        public string DisplayText => ToString();

        /// <summary>
        /// True when setters validate their values.
        /// </summary>
        protected bool ValidationEnabled => Settings.HasFlag(MonPrototypeSettings.Validation);

        /// <summary>
        /// Raises DisplayText with the change of a property the text form depends on.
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
