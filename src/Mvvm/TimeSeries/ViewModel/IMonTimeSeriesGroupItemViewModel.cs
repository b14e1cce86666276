using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.TimeSeries;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel
{
    /// <summary>
    /// Tree node of a time series group that can import time series from data sources.
    /// </summary>
    public interface IMonTimeSeriesGroupItemViewModel : IMonKnownViewModel<IMonTimeSeriesGroup>
    {
        /// <summary>
        /// Gets the command to import time series from tags or expressions.
        /// </summary>
        ICommand ImportFromDataSourceCommand { get; }
    }
}
