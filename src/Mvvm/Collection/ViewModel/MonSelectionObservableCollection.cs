/*
 * Makes list membership and the IsSelected flag agree. Inserting an item sets its flag. Removing
 * it or clearing the list resets the flag. Null entries are allowed and skipped.
 */
using System.Collections.ObjectModel;
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    public class MonSelectionObservableCollection<T> : ObservableCollection<T> where T : IMonCollectionItemViewModelBase
    {
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);

            if (item != null)
            {
                item.IsSelected = true;
            }
        }

        protected override void RemoveItem(int index)
        {
            // The guard only protects the read. An out-of-range index still reaches
            // base.RemoveItem, which throws ArgumentOutOfRangeException.
            if (index >= 0 && index < this.Count)
            {
                var item = this.Items[index];

                if (item != null)
                {
                    item.IsSelected = false;
                }
            }

            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Flags are reset before the base call, because the base clear empties Items.
            foreach (var item in this.Items)
            {
                if (item != null)
                {
                    item.IsSelected = false;
                }
            }

            base.ClearItems();
        }
    }
}
