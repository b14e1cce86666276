/*
 * Sets up address editing for an Influx-stored time series with hash, custom and path addresses
 * all offered; each factory builds a new prototype with the DeepWithValidation settings, and the
 * custom key is read and written through the standard base.
 */
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Stores.Influx.Addresses;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.Model
{
    public class MonInfluxTimeSeriesAddressAdapter : MonTimeSeriesAddressStandardAdapter<MonInfluxStoreHashAddressPrototype, MonInfluxStoreCustomAddressPrototype, MonInfluxStorePathAddressPrototype>
    {
        public MonInfluxTimeSeriesAddressAdapter(MonTimeSeries target) : base(target, () => new MonInfluxStoreHashAddressPrototype(MonPrototypeSettings.DeepWithValidation), 
            () => new MonInfluxStoreCustomAddressPrototype(MonPrototypeSettings.DeepWithValidation), () => new MonInfluxStorePathAddressPrototype(MonPrototypeSettings.DeepWithValidation))
        {
        }
    }
}
