/*
 * Read-only list of licenses held by MonLicenseManagerModel. Initial rows come from GetItems, and
 * later changes arrive through the LicenseCollectionUpdated event on the shared Default instance,
 * which triggers a full rebuild. Creating and deleting both throw NotSupportedException, and
 * editing is off by default. The event handler is attached in InitializeCore and detached in
 * Dispose, so each initialize needs a matching dispose.
 */
using DynamicData;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.General.Model;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.License.Models;
using Briretec.Mos.License.Utils;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Briretec.Mos.Administrator.Mvvm.General.ViewModel
{   
    public class MonLicenseCollectionViewModel : MonSimplifiedCollectionViewModel<MonLicenseCollectionItemViewModel, MonLicenseManagerModel, MonLicenseInfoModel>
    {
        public override void Dispose()
        {
            base.Dispose();

            // Detaches from the shared Default model, whose event would otherwise keep referencing
            // and calling this view model after disposal.
            MonLicenseManagerModel.Default.LicenseCollectionUpdated -= LicenseCollectionUpdated;
        }

        protected override void InitializeCore(MonLicenseManagerModel model)
        {
            base.InitializeCore(model);

            // Subscribes on MonLicenseManagerModel.Default, not on the model parameter, so updates
            // to another instance would not reach this list.
            MonLicenseManagerModel.Default.LicenseCollectionUpdated += LicenseCollectionUpdated;
        }

        protected override IEnumerable<MonLicenseInfoModel> GetItems()
        {
            return Model.GetLicenses();
        }

        protected override MonLicenseCollectionItemViewModel CreateItemViewModel()
        {
            return new MonLicenseCollectionItemViewModel();
        }

        protected override Task<MonResolveNewItemResult<MonLicenseInfoModel>> ResolveCreateNewItem(object p)
        {
            throw new NotSupportedException();
        }

        protected override Task<MonResolveDeleteItemsResult<MonLicenseCollectionItemViewModel>> ResolveDeleteItems(IList<MonLicenseCollectionItemViewModel> requiredItems)
        {
            throw new NotSupportedException();
        }

        protected override bool DefaultIsEditable => false;

        private void LicenseCollectionUpdated(object sender, EventArgs e)
        {
            // Edit applies the clear and every add as one batch, so observers get a single change
            // set rather than one per row.
            SourceItems.Edit(col =>
            {
                // The old rows are discarded and fresh view models are created for every license
                // on each update, even unchanged ones.
                col.Clear();

                foreach(var item in Model.GetLicenses())
                {
                    var vm = new MonLicenseCollectionItemViewModel();
                    vm.Initialize(item);
                    col.Add(vm);
                }
            });
        }
    }
}
