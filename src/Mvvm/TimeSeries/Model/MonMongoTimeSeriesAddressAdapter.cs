/*
 * Sets up address editing for a Mongo-stored time series that offers hash and custom addresses but
 * no path address.
 */
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Stores.Mongo.Addresses;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.Model
{
    public class MonMongoTimeSeriesAddressAdapter : MonTimeSeriesAddressEditorAdapter<MonMongoStoreHashAddressPrototype, MonMongoStoreCustomAddressPrototype, IMonMongoStoreAddressPrototype>
    {
        public MonMongoTimeSeriesAddressAdapter(MonTimeSeries target) : base(
            target,
            true,
            () => new MonMongoStoreHashAddressPrototype(MonPrototypeSettings.DeepWithValidation),
            true,
            () => new MonMongoStoreCustomAddressPrototype(MonPrototypeSettings.DeepWithValidation),
            (address, key) => ((MonMongoStoreCustomAddressPrototype) address).Key = key,
            (address) => ((MonMongoStoreCustomAddressPrototype) address).Key,
            false,
            null)
        {
        }
    }
}
