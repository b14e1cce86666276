// Stand-in for the maker's core library: an object whose values a time series records.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.TimeSeries
{
    /// <summary>
    /// An object a time series can take its values from (a tag or an expression).
    /// </summary>
    public interface IMonTimeSeriesDataSource : IMonTextIdObject
    {
    }
}
