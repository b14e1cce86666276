/*
 * Shared base for stores whose three address kinds follow the common time-series database address
 * interfaces; it offers all three kinds and builds the custom key accessors from the Key property
 * of TCustom.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Stores.Common.Addresses;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.Model
{
    public class MonTimeSeriesAddressStandardAdapter<THash, TCustom, TPath> : MonTimeSeriesAddressEditorAdapter<THash, TCustom, TPath>
        where THash:IMonTimeSeriesDbStoreHashAddressPrototype where TCustom:IMonTimeSeriesDbStoreCustomAddressPrototype where TPath:IMonTimeSeriesDbStorePathAddressPrototype
    {
        public MonTimeSeriesAddressStandardAdapter([NotNull] MonTimeSeries target, 
            Func<THash> createHash, Func<TCustom> createCustom, Func<TPath> createPath) :
            base(target, true, createHash, true, createCustom, (address, key) => ((TCustom)address).Key = key,
                (address => ((TCustom)address).Key), true, createPath)
        {
            
        }
    }
}
