/*
 * Supplies the text that a column sort compares for time series items: the ID text of the item's
 * store provider, or null when the item, its model or the provider is null.
 */
using Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel;
using Briretec.Mos.Administrator.Utils;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries
{
    public class MonDataStoreColumnComparer : MonCustomPathTextComparer<MonTimeSeriesItemViewModel>
    {
        public static readonly MonDataStoreColumnComparer Instance = new MonDataStoreColumnComparer();

        protected override string ExtractComparable(MonTimeSeriesItemViewModel element)
        {
            return element?.Model?.StoreProvider?.ID.Text;
        }
    }
}
