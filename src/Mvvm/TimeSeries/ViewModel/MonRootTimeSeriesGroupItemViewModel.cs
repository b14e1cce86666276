using Briretec.Mos.Core.TimeSeries;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel
{
    /// <summary>
    /// Root of the time series tree; it has no parent and wraps the whole time series manager.
    /// </summary>
    public sealed class MonRootTimeSeriesGroupItemViewModel
        : MonTimeSeriesGroupItemViewModelBase<MonTimeSeriesGroupTreeViewModel, MonTimeSeriesGroupItemViewModel, MonTimeSeriesManager>
    {
        /// <summary>
        /// The null second argument takes the place of the parent item that other nodes pass in.
        /// </summary>
        public MonRootTimeSeriesGroupItemViewModel(MonTimeSeriesGroupTreeViewModel bound)
            : base(bound, null)
        {
        }

        protected override MonTimeSeriesGroupItemViewModel CreateItemViewModel(IMonTimeSeriesGroup itemModel)
        {
            return new MonTimeSeriesGroupItemViewModel(this, this);
        }
    }
}
