// Stand-in for the maker's core library: groups of time series.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.TimeSeries
{
    /// <summary>
    /// A named group of time series and sub-groups.
    /// </summary>
    public class MonTimeSeriesGroup : MonTimeSeriesGroupBase
    {
        public MonTimeSeriesGroup(MonTextId id) : base(id)
        {
        }

        public override MonObjectType ObjectType => MonObjectType.TimeSeriesGroup;
    }
}
