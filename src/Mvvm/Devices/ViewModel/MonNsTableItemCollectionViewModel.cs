/*
 * Shows a REST requester's namespace table as a list of entries. Each entry view-model displays
 * its model as prefix="uri" and recomputes that text after initialization and after every property
 * change of the model. The collection view-model reads its items from the requester's NsTable. It
 * sends creation and both kinds of deletion straight to the requester, completing synchronously.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.DataConnectors;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Devices.ViewModel
{
    public class MonNsTableItemItemViewModel : MonCollectionItem<IMonNsTableItem>
    {
        protected override void ModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            base.ModelPropertyChanged(sender, e);
            // The text is rebuilt for every model property change, whichever property changed.
            UpdateDisplayName();
        }

        protected override void InitializeCore(IMonNsTableItem model)
        {
            base.InitializeCore(model);
            UpdateDisplayName();
        }

        private void UpdateDisplayName()
        {
            DisplayText = Model.Prefix + "=\"" + Model.Uri + "\"";
        }
        private string? _displayText;
        public string? DisplayText
        {
            get => _displayText;
            private set => this.RaiseAndSetIfChanged(ref _displayText, value);
        }
    }
    
    public sealed class MonNsTableItemCollectionViewModel : MonSimplifiedContextCollectionViewModel<IMonPropertyListViewModel, MonNsTableItemItemViewModel, MonRestRequester, MonUidId, IMonNsTableItem>
    {
        protected override IEnumerable<IMonNsTableItem> GetItems() => Model.NsTable;

        protected override MonNsTableItemItemViewModel CreateItemViewModel() => new MonNsTableItemItemViewModel();

        protected override Task<MonResolveNewItemResult<IMonNsTableItem>> ResolveCreateNewItem(object? p)
        {
            // The requester creates and holds the new entry; this method only wraps it in an
            // already completed task.
            return Task.FromResult(new MonResolveNewItemResult<IMonNsTableItem>(Model.AddNsItem(), false));
        }

        /// <summary>
        /// Deletes the given entries by reference. ResolveDeleteSpanCore below deletes a contiguous
        /// range by index and count instead.
        /// </summary>
        protected override Task ResolveDeleteItemsCore(IList<IMonNsTableItem> requiredItems)
        {
            Model.RemoveNsItems(requiredItems);
            return Task.CompletedTask;
        }

        protected override Task ResolveDeleteSpanCore(int index, int count)
        {
            Model.RemoveNsItems(index, count);
            return Task.CompletedTask;
        }
    }
}
