/*
 * Lists the local client permissions of a client access object as rows of an editable collection
 * and lets the user add and remove them. Adding opens the role selector on the model's context and
 * asks the model to create a permission for the chosen role. If that fails, the error is shown in
 * a message box and nothing is added. Deletions go to the model either as a list of permissions or
 * as an index span. The list adapter builds one collection per bound property list view model and
 * sets its bound before returning it.
 */
namespace Briretec.Mos.Administrator.Mvvm.ClientAccess.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Reactive.Linq;
    using System.Threading.Tasks;
    using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
    using Briretec.Mos.Administrator.Mvvm.Common;
    using Briretec.Mos.Administrator.Mvvm.Interactions;
    using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
    using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
    using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
    using Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel;
    using Briretec.Mos.Administrator.Properties;
    using Briretec.Mos.Administrator.Utils;
    using Briretec.Mos.Core;
    using Briretec.Mos.Core.ObjectModel;
    using Briretec.Mos.Core.Security;

    public sealed class MonClientAccessContextCollectionViewModel
        : MonSimplifiedContextCollectionViewModel<IMonPropertyListViewModel,
            MonClientAccessContextCollectionItemViewModel, IMonLocalClientAccessObject, MonStampId, MonLocalClientAccessInfo>
    {
        protected override IEnumerable<MonLocalClientAccessInfo> GetItems() =>
            this.Model.LocalPermissions;

        protected override MonClientAccessContextCollectionItemViewModel CreateItemViewModel() =>
            new MonClientAccessContextCollectionItemViewModel();

        protected override bool DefaultIsEditable => true;

        /// <summary>
        /// Two outcomes exist: the new permission paired with false, or null paired with true
        /// whenever nothing was added (dialog not confirmed with OK, or creation failed).
        /// </summary>
        protected override async Task<MonResolveNewItemResult<MonLocalClientAccessInfo>> ResolveCreateNewItem(object p)
        {
            var selectorResult = await MonContextObjectSelectionTreeViewModel.ShowRoleSelector(this.Model.Context);
            if (selectorResult.Result == MonEditorDialogResult.Ok)
            {
                try
                {
                    return new MonResolveNewItemResult<MonLocalClientAccessInfo>(this.Model.CreatePermission(selectorResult.Selection), false);
                }
                catch (Exception ex)
                {
                    var message = ex.Message;
                    // A duplicate role gets a localized "already added" text; any other exception
                    // shows its own message unchanged.
                    if (ex is Briretec.Common.Infrastructure.Errors.DuplicateIdException)
                        message = Resources.Text_MonClientAccess_An_item_with_the_same_role_has_already_been_added;

                    var messageBoxVm = MonMessageBoxViewModel.Show(
                        message, MonBrandingUtils.FULL_APPLICATION_NAME,
                        MonMessageBoxButton.OK,
                        MonMessageBoxImage.Asterisk, null, null, null, null, true);

                    // Awaiting the interaction means the add attempt completes only after the
                    // message box has been handled.
                    await MonInteractions.ShowMessageBox.Handle(messageBoxVm);
                    return new MonResolveNewItemResult<MonLocalClientAccessInfo>(null, true);
                }
            }

            return new MonResolveNewItemResult<MonLocalClientAccessInfo>(null, true);
        }

        /// <summary>
        /// Deletion runs synchronously on the model, so an already completed task is returned; this
        /// overload receives the permissions themselves.
        /// </summary>
        protected override Task ResolveDeleteItemsCore(IList<MonLocalClientAccessInfo> requiredItems)
        {
            this.Model.DeletePermissions(requiredItems);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Span variant of deletion: the model removes count permissions starting at index.
        /// </summary>
        protected override Task ResolveDeleteSpanCore(int index, int count)
        {
            this.Model.DeletePermissions(index, count);
            return Task.CompletedTask;
        }
    }

    public sealed class MonClientAccessContextListAdapter : MonClientAccessListAdapter<MonClientAccessContextCollectionViewModel>
    {
        public MonClientAccessContextListAdapter(IObservable<IMonViewModelBase> ownerSelector, IObservable<bool> enabler = null) : base(ownerSelector, enabler)
        {
        }

        /// <summary>
        /// Each call of the returned function creates a fresh collection view model bound to the
        /// property list view model it is given.
        /// </summary>
        public override Func<IMonPropertyListViewModel, MonClientAccessContextCollectionViewModel> CreateCollection =>
            bound =>
            {
                var vm = new MonClientAccessContextCollectionViewModel();
                vm.SetBound(bound);
                return vm;
            };
    }
}
