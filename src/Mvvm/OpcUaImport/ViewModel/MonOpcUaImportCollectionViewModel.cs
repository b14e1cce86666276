/*
 * Mirrors the rows of a CSV import model as item view models. The list starts empty because
 * GetItems returns nothing, and rows appear only when the model raises CollectionChanged with an
 * Add. Each Add creates and initializes one view model per new item. Creating rows is disabled,
 * and deleting rows removes them from the model. The subscription made in InitializeCore is
 * removed in Dispose.
 */
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.OpcUaImport.Model;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Briretec.Mos.Administrator.Mvvm.OpcUaImport.ViewModel
{
    public class MonOpcUaImportCollectionViewModel : MonSimplifiedCollectionViewModel<MonOpcUaImportItemCollectionViewModel, MonOpcUaCsvImportModel, MonOpcUaCsvImportItemModel>
    {
        /// <summary>
        /// Number of added items at which the adds are batched in one Edit call. For example, 1500
        /// new items go in one batch, while 999 are added one by one.
        /// </summary>
        const int RESET_DEADBAND = 1000;

        public override void Dispose()
        {
            base.Dispose();
            this.Model.CollectionChanged -= ItemsChanged;
        }

        protected override void InitializeCore(MonOpcUaCsvImportModel model)
        {
            base.InitializeCore(model);
            model.CollectionChanged += ItemsChanged;
        }

        private void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions are mirrored. Any other action, such as Remove or Reset, reaches the
            // throw below.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                Action addAction = () =>
                {
                    // OfType skips any new item that is not an import item model.
                    foreach (MonOpcUaCsvImportItemModel item in e.NewItems.OfType<MonOpcUaCsvImportItemModel>())
                    {
                        MonOpcUaImportItemCollectionViewModel viewModel = new MonOpcUaImportItemCollectionViewModel();
                        viewModel.Initialize(item);
                        this.SourceItems.Add(viewModel);
                    }
                };

                /*
                 * It is better to reset the backing collection if we are adding a huge amount of items.
                 * Otherwise, I strongly suspect that it will be slower to use the regular add.
                 */

                if (e.NewItems.Count >= RESET_DEADBAND)
                {
                    this.SourceItems.Edit(col => addAction());
                }
                else
                {
                    addAction();
                }

                return;
            }

            throw new NotSupportedException();
        }

        protected override IEnumerable<MonOpcUaCsvImportItemModel> GetItems()
        {
            return Array.Empty<MonOpcUaCsvImportItemModel>();
        }

        protected override MonOpcUaImportItemCollectionViewModel CreateItemViewModel()
        {
            return new MonOpcUaImportItemCollectionViewModel();
        }

        protected override Task<MonResolveNewItemResult<MonOpcUaCsvImportItemModel>> ResolveCreateNewItem(object p)
        {
            throw new NotSupportedException();
        }

        protected override IObservable<bool> CreateItemCanExecute()
        {
            // Always false, so the create command never becomes executable.
            return Observable.Return(false);
        }

        /// <summary>
        /// Removes the selected items' models from the import model and returns the requested items
        /// as the result.
        /// </summary>
        protected override Task<MonResolveDeleteItemsResult<MonOpcUaImportItemCollectionViewModel>> ResolveDeleteItems(IList<MonOpcUaImportItemCollectionViewModel> requiredItems)
        {
            this.Model.RemoveItems(requiredItems.Select(x => x.Model));
            return Task.FromResult(new MonResolveDeleteItemsResult<MonOpcUaImportItemCollectionViewModel>(requiredItems, false));
        }
    }
}
