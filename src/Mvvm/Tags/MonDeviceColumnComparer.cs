/*
 * Sorts tag rows by the ID text of each row's device, through one shared comparer instance.
 */
using Briretec.Mos.Administrator.Mvvm.Tags.ViewModel;
using Briretec.Mos.Administrator.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Tags
{
    public class MonDeviceColumnComparer : MonCustomPathTextComparer<MonTagItemViewModel>
    {
        public static readonly MonDeviceColumnComparer Instance = new MonDeviceColumnComparer();
        protected override string ExtractComparable(MonTagItemViewModel element)
        {
            // A missing element, model or device yields null instead of throwing.
            return element?.Model?.Device?.ID.Text;
        }
    }
}
