using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Core.TimeSeries;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel
{
    /// <summary>
    /// The time series of one group, as rows of the time series list.
    /// </summary>
    public sealed class MonTimeSeriesCollectionViewModel
        : MonOrganizedContextCollection<MonTimeSeriesItemViewModel, IMonTimeSeriesGroup, MonTimeSeries, MonTimeSeriesAdapter>
    {
        protected override MonTimeSeriesItemViewModel CreateItemViewModel()
        {
            return new MonTimeSeriesItemViewModel();
        }

        protected override MonTimeSeriesAdapter CreateAdapter(IMonTimeSeriesGroup model)
        {
            return new MonTimeSeriesAdapter(model);
        }
    }
}
