/*
 * Sets up address editing for a SQL Server-stored time series with hash, custom and path addresses
 * all offered; each factory builds a new prototype with the DeepWithValidation settings, and the
 * standard base supplies the custom key accessors.
 */
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Stores.MsSql.TsAddresses;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.Model
{
    public class MonMsSqlTimeSeriesAddressAdapter : MonTimeSeriesAddressStandardAdapter<MonMsSqlStoreHashAddressPrototype, MonMsSqlStoreCustomAddressPrototype, MonMsSqlStorePathAddressPrototype>
    {
        public MonMsSqlTimeSeriesAddressAdapter(MonTimeSeries target) : base(
            target,
            () => new MonMsSqlStoreHashAddressPrototype(MonPrototypeSettings.DeepWithValidation),
            () => new MonMsSqlStoreCustomAddressPrototype(MonPrototypeSettings.DeepWithValidation),
            () => new MonMsSqlStorePathAddressPrototype(MonPrototypeSettings.DeepWithValidation))
        {
        }
    }
}
