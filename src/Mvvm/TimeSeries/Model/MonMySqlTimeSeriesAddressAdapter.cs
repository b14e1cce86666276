/*
 * Sets up address editing for a MySQL-stored time series with hash, custom and path addresses all
 * offered; each factory builds a new prototype with the DeepWithValidation settings, and the
 * standard base supplies the custom key accessors.
 */
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Stores.MySql.TsAddresses;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.Model
{
    public class MonMySqlTimeSeriesAddressAdapter : MonTimeSeriesAddressStandardAdapter<MonMySqlStoreHashAddressPrototype, MonMySqlStoreCustomAddressPrototype, MonMySqlStorePathAddressPrototype>
    {
        public MonMySqlTimeSeriesAddressAdapter(MonTimeSeries target) : base(
            target,
            () => new MonMySqlStoreHashAddressPrototype(MonPrototypeSettings.DeepWithValidation),
            () => new MonMySqlStoreCustomAddressPrototype(MonPrototypeSettings.DeepWithValidation),
            () => new MonMySqlStorePathAddressPrototype(MonPrototypeSettings.DeepWithValidation))
        {
        }
    }
}
