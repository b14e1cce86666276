// Stand-in for the maker's store library: addresses of time series in database stores.
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Stores.Common.Addresses
{
    /// <summary>
    /// Base of the custom addresses: a non-blank key of at most 255 characters.
    /// </summary>
    public abstract class MonStoreCustomAddressPrototype : MonStoreAddressPrototypeBase, IMonTimeSeriesDbStoreCustomAddressPrototype
    {
        private string _key = string.Empty;

        protected MonStoreCustomAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        [MonBlankValidation]
        [MonMaximumLengthValidation]
        public string Key
        {
            get => _key;
            set
            {
                if (ValidationEnabled)
                {
                    MonPropertyValidation.Validate(this, nameof(Key), value);
                }

                SetTextProperty(ref _key, value, nameof(Key));
            }
        }

        public override string ToString() => Key;
    }
}
