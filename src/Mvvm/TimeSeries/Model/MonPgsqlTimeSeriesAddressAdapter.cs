/*
 * Sets up address editing for a PostgreSQL-stored time series with hash, custom and path addresses
 * all offered; each factory builds a new prototype with the DeepWithValidation settings, and the
 * standard base supplies the custom key accessors.
 */
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Stores.Pgsql.TsAddresses;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.Model
{
    public class MonPgsqlTimeSeriesAddressAdapter : MonTimeSeriesAddressStandardAdapter<MonPgsqlStoreHashAddressPrototype, MonPgsqlStoreCustomAddressPrototype, MonPgsqlStorePathAddressPrototype>
    {
        public MonPgsqlTimeSeriesAddressAdapter(MonTimeSeries target) : base(
            target,
            () => new MonPgsqlStoreHashAddressPrototype(MonPrototypeSettings.DeepWithValidation),
            () => new MonPgsqlStoreCustomAddressPrototype(MonPrototypeSettings.DeepWithValidation),
            () => new MonPgsqlStorePathAddressPrototype(MonPrototypeSettings.DeepWithValidation))
        {
        }
    }
}
