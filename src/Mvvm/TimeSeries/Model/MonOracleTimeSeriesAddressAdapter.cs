/*
 * Sets up address editing for an Oracle-stored time series with hash, custom and path addresses
 * all offered; each factory builds a new prototype with the DeepWithValidation settings, and the
 * standard base supplies the custom key accessors.
 */
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Stores.Oracle.TsAddresses;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.Model
{
    public class MonOracleTimeSeriesAddressAdapter : MonTimeSeriesAddressStandardAdapter<MonOracleStoreHashAddressPrototype, MonOracleStoreCustomAddressPrototype, MonOracleStorePathAddressPrototype>
    {
        public MonOracleTimeSeriesAddressAdapter(MonTimeSeries target) : base(
            target,
            () => new MonOracleStoreHashAddressPrototype(MonPrototypeSettings.DeepWithValidation),
            () => new MonOracleStoreCustomAddressPrototype(MonPrototypeSettings.DeepWithValidation),
            () => new MonOracleStorePathAddressPrototype(MonPrototypeSettings.DeepWithValidation))
        {
        }
    }
}
