using Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel;
using Briretec.Mos.Core.TimeSeries;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel
{
    /// <summary>
    /// Represents a single time series inside a time series collection.
    /// </summary>
    public sealed class MonTimeSeriesItemViewModel : MonValueConverterOwnerCollectionItemViewModel<MonTimeSeries>
    {
    }
}
