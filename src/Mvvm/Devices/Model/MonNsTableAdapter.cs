/*
 * Supplies a property list of NS table items with three hooks: a factory for the item collection
 * view model, a page layout builder and a custom-editor builder. The selector observable goes
 * straight to the base adapter. The adapter keeps no fields of its own, so each hook works only
 * from the arguments it is handed.
 */
using System;
using System.Collections.Generic;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Devices.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyList.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.Devices.Model
{
    public class MonNsTableAdapter : MonPropertyListAdapter<IMonCollectionViewModelBase>
    {
        public MonNsTableAdapter(IObservable<IMonViewModelBase> selector) : base(selector, null)
        {
        }

        /// <summary>
        /// The new collection is bound to the property list it was created for before it is handed
        /// back, so a caller never receives an unbound collection.
        /// </summary>
        public override Func<IMonPropertyListViewModel, IMonCollectionViewModelBase> CreateCollection => (bound) =>
        {
            var result = new MonNsTableItemCollectionViewModel();
            result.SetBound(bound);
            return result;
        };

        private void GeneratePageGridHandler(MonPropertyPageViewModel page)
        {
            // Builds the page with a length sized to its content followed by a star length of
            // weight 1, which takes whatever space is left; the other arguments go to the markup
            // helper unchanged.
            MonMarkupUtils.CreatedBlocksMarkup(page, 1, GridLength.Auto, new GridLength(1, GridUnitType.Star), 10,
                false);
        }

        public override Action<MonPropertyPageViewModel> GeneratePageMarkup => GeneratePageGridHandler;

        /// <summary>
        /// Leaves the rows list and every other argument untouched, so this adapter adds no custom
        /// editor rows for any property.
        /// </summary>
        private void GenerateCustomEditorHandler(IMonPropertyListViewModel propertyList, MonPropertyPageViewModel page, MonPropertyViewerObjectInfo model,
            MonPropertyViewerPropertyInfo property,
            List<MonPropertyRow> rows, int rowsCount)
        {
        }

        public override Action<IMonPropertyListViewModel, MonPropertyPageViewModel, MonPropertyViewerObjectInfo, MonPropertyViewerPropertyInfo,
            List<MonPropertyRow>,
            int> GenerateCustomEditor => GenerateCustomEditorHandler;
    }
}
