// Stand-in for the maker's core library: data stores that record time series.
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.TimeSeries;

namespace Briretec.Mos.Core.Stores
{
    /// <summary>
    /// A data store (database) time series are recorded into. Base implementation: <see cref="MonStoreProviderBase"/>.
    /// </summary>
    public interface IMonStoreProvider : IMonTextIdObject, IMonProvideObjectMetaInfo
    {
        /// <summary>
        /// Free text about the store.
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Reads the text form of an address of this store (as shown by
        /// <see cref="IMonStoreAddressPrototype.DisplayText"/>) for the given time series.
        /// Throws FormatException or MonValidationException when the text is not a valid address.
        /// </summary>
        IMonStoreAddressPrototype ParseAddress(MonTimeSeries timeSeries, string text, MonPrototypeSettings settings);
    }
}
