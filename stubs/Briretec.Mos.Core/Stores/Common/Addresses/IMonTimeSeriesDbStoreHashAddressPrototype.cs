// Stand-in for the maker's store library: addresses of time series in database stores.
using System;
using Briretec.Mos.Core.StoreAddresses;

namespace Briretec.Mos.Stores.Common.Addresses
{
    /// <summary>
    /// Address by a generated unique hash (text form "Hash(&lt;uuid&gt;)").
    /// </summary>
    public interface IMonTimeSeriesDbStoreHashAddressPrototype : IMonStoreAddressPrototype
    {
        Guid Uuid { get; }
    }
}
