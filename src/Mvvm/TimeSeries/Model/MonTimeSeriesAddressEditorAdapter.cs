/*
 * Holds what an address editor needs for one time series: which of three address kinds (hash,
 * custom, path) are offered, factories that create new prototypes of each kind, and delegates that
 * read and write a custom address's key. The constructor checks that every offered kind has its
 * factory, and the kind checks refuse to answer for kinds that are not offered.
 */
using System;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.TimeSeries;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.Model
{
    public abstract class MonTimeSeriesAddressEditorAdapter<THash, TCustom, TPath> : IMonTimeSeriesAddressEditorAdapter<THash, TCustom, TPath>
        where THash:IMonStoreAddressPrototype where TCustom:IMonStoreAddressPrototype where TPath:IMonStoreAddressPrototype
    {
        protected MonTimeSeriesAddressEditorAdapter(MonTimeSeries target, bool supportsHash, Func<THash> createHash, 
            bool supportsCustom, Func<TCustom> createCustom, Action<IMonStoreAddressPrototype, string> setCustomKey, Func<IMonStoreAddressPrototype, string> getCustomKey, bool supportsPath, Func<TPath> createPath)
        {
            // The time series is required; CloneCustomAddress later reads its current store
            // address.
            Target = target ?? throw new ArgumentNullException(nameof(target));

            SupportsHash = supportsHash;
            CreateHash = createHash;
            if (SupportsHash && createHash == null)
            {
                throw new ArgumentNullException(nameof(createHash));
            }

            SupportsCustom = supportsCustom;
            CreateCustom = createCustom;
            SetCustomKey = setCustomKey;
            GetCustomKey = getCustomKey;
            if (SupportsCustom)
            {
                // An offered custom kind needs all three delegates; a missing key accessor is
                // reported under the createCustom name too.
                if (createCustom == null || setCustomKey == null || getCustomKey == null)
                {
                    throw new ArgumentNullException(nameof(createCustom));
                }
            }

            SupportsPath = supportsPath;
            CreatePath = createPath;
            if (SupportsPath && createPath == null)
            {
                throw new ArgumentNullException(nameof(createPath));
            }
        }

        public bool IsHash(IMonStoreAddressPrototype proto)
        {
            // Callers must check SupportsHash first, since asking about a kind that is not offered
            // throws instead of returning false.
            if (!SupportsHash)throw new InvalidOperationException();
            // Exact type match, so a subclass of THash does not count; a null prototype gives
            // false.
            return proto?.GetType()==typeof(THash);
        }
        public bool IsCustom(IMonStoreAddressPrototype proto)
        {
            if (!SupportsCustom) throw new InvalidOperationException();
            return proto?.GetType()==typeof(TCustom);
        }
        public bool IsPath(IMonStoreAddressPrototype proto)
        {
            if (!SupportsPath) throw new InvalidOperationException();
            return proto?.GetType()==typeof(TPath);
        }
        
        public TCustom CloneCustomAddress()
        {
            // Casts the prototype of the current store address to TCustom, which fails with
            // InvalidCastException when that prototype is not a TCustom.
            return (TCustom)((IMonTrackingObject) Target.StoreAddress).GetPrototype(MonPrototypeSettings
                .DeepWithValidation);
        }

        public MonTimeSeries Target {get;}

        public bool SupportsHash { get; }
        public Func<THash> CreateHash { get; }

        public bool SupportsCustom { get; }
        public Func<TCustom> CreateCustom { get; }
        public Action<IMonStoreAddressPrototype, string> SetCustomKey { get; }
        public Func<IMonStoreAddressPrototype, string> GetCustomKey { get; }

        public bool SupportsPath { get; }
        public Func<TPath> CreatePath { get; }
    }
}
