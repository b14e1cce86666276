using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.TimeSeries;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel
{
    /// <summary>
    /// Tree of time series groups; its model is seen as the top time series group.
    /// </summary>
    public interface IMonTimeSeriesGroupTreeViewModel : IMonKnownViewModel<IMonTimeSeriesGroup>
    {
    }
}
