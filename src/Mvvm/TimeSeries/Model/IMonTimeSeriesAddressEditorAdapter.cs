using System;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.TimeSeries;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.Model
{
    /// <summary>
    /// Which address kinds (hash, custom key, path) a store offers for a time series, and how to
    /// build and recognise each one. Covariant, so every store's adapter can be read through the
    /// plain prototype types.
    /// </summary>
    public interface IMonTimeSeriesAddressEditorAdapter<out THash, out TCustom, out TPath>
        where THash : IMonStoreAddressPrototype where TCustom : IMonStoreAddressPrototype where TPath : IMonStoreAddressPrototype
    {
        bool IsHash(IMonStoreAddressPrototype proto);
        bool IsCustom(IMonStoreAddressPrototype proto);
        bool IsPath(IMonStoreAddressPrototype proto);

        /// <summary>
        /// A detached copy of the time series' custom address.
        /// </summary>
        TCustom CloneCustomAddress();

        MonTimeSeries Target { get; }

        bool SupportsHash { get; }
        Func<THash> CreateHash { get; }

        bool SupportsCustom { get; }
        Func<TCustom> CreateCustom { get; }
        Action<IMonStoreAddressPrototype, string> SetCustomKey { get; }
        Func<IMonStoreAddressPrototype, string> GetCustomKey { get; }

        bool SupportsPath { get; }
        Func<TPath> CreatePath { get; }
    }
}
