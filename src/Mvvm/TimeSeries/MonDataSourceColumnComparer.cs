/*
 * Supplies the text that a column sort compares for time series items: the ID text of the item's
 * data source, but only when that source is a unique object keyed by a text ID.
 */
using Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries
{
    public class MonDataSourceColumnComparer : MonCustomPathTextComparer<MonTimeSeriesItemViewModel>
    {
        public static readonly MonDataSourceColumnComparer Instance = new MonDataSourceColumnComparer();

        protected override string ExtractComparable(MonTimeSeriesItemViewModel element)
        {
            // A null item or model, or a data source that does not implement
            // IMonUniqueObject<MonTextId>, yields null.
            return (element?.Model?.DataSource as IMonUniqueObject<MonTextId>)?.ID.Text;
        }
    }
}
