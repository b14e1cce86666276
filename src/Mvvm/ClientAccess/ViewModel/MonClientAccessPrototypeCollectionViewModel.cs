/*
 * Edits the client permission prototypes held in group action settings as an editable list, with
 * one row per prototype. Adding opens the role selector on the context given at construction and
 * rejects the super role and any role already listed. It then replaces the settings' array with a
 * new array that ends with the new prototype. An exception raised in these steps is shown in a
 * message box and the add is cancelled. Deleting rebuilds the array without the removed models and
 * stores null instead of an empty array, which GetItems treats as an empty list. The list adapter
 * passes its context to every collection it creates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.ClientAccess.ViewModel
{
    using Administrator.Mvvm.PropertyList.ViewModel;

    public sealed class MonClientAccessPrototypeCollectionItemViewModel
        : MonSimplifiedCollectionItem<MonLocalClientAccessInfoPrototype>
    {
        /// <summary>
        /// Row text is the text of the last id in the prototype's role path. It is emitted once,
        /// with a null old value, by an observable that then completes. Later changes to the model
        /// therefore do not update the text.
        /// </summary>
        protected override IObservable<MonValueChanging<MonAlphanumericExpression>> DisplayTextChanged(
            MonLocalClientAccessInfoPrototype model)
        {
            var newText = MonAlphanumericExpression.GenerateFromString(model.RolePath.LastId<MonTextId>().Text);
            
            return Observable.Return(new MonValueChanging<MonAlphanumericExpression>(null, newText));
        }
    }

    /// <summary>
    /// MonClientAccessPrototypeCollectionViewModel is Group Action client access configurator obejct <see cref="IMonClientPermissionGroupActionSettings"/>.
    /// </summary>
    public class MonClientAccessPrototypeCollectionViewModel 
        : MonSimplifiedCollectionViewModel<MonClientAccessPrototypeCollectionItemViewModel, IMonClientPermissionGroupActionSettings, MonLocalClientAccessInfoPrototype>
    {
        /// <summary>
        /// Context in which the role selector opens; it is set once in the constructor and is never
        /// null.
        /// </summary>
        readonly IMonContext _context;

        /// <summary>
        /// Initializes new instance of MonClientAccessPrototypeCollectionViewModel.
        /// </summary>
        public MonClientAccessPrototypeCollectionViewModel([NotNull] IMonContext context)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
        }

        /// <summary>
        /// Settings with no permissions (null) show as an empty list rather than failing.
        /// </summary>
        protected override IEnumerable<MonLocalClientAccessInfoPrototype> GetItems() =>
            Model.ClientPermissions ?? Array.Empty<MonLocalClientAccessInfoPrototype>();

        protected override MonClientAccessPrototypeCollectionItemViewModel CreateItemViewModel() =>
            new MonClientAccessPrototypeCollectionItemViewModel();

        protected override async Task<MonResolveNewItemResult<MonLocalClientAccessInfoPrototype>> ResolveCreateNewItem(object p)
        {
            var selectorResult = await MonContextObjectSelectionTreeViewModel.ShowRoleSelector(this._context);
            if (selectorResult.Result == MonEditorDialogResult.Ok)
            {
                try
                {
                    // The exception thrown here is caught below, so choosing the super role only
                    // shows the error text.
                    if (MonRole.IsSuperRole(selectorResult.Selection))
                        throw new ArgumentException(Resources.Error_ClientAccess_YouCannotSpecifyPersonalAccessRightsForAdministrator);

                    var rolePath = MonPathUtils.GetObjectWeakPath(selectorResult.Selection);

                    // The selected role's weak path is compared with each prototype's RolePath. If
                    // one prototype matches, Count is 1 and the add is refused. When
                    // ClientPermissions is null, the lifted comparison null > 0 is false, so the
                    // add continues.
                    if (Model.ClientPermissions?.Count(x => x.RolePath == rolePath) > 0)
                        throw new InvalidOperationException(Resources.Text_MonClientAccess_An_item_with_the_same_role_has_already_been_added);

                    // The new prototype is built from the selected role with deep validating
                    // prototype settings.
                    var item = new MonLocalClientAccessInfoPrototype(MonPrototypeSettings.DeepWithValidation, selectorResult.Selection);
                    // The array is replaced, not edited in place. For example, two existing
                    // prototypes give a new three-element array with the new item last, and null
                    // gives a one-element array.
                    Model.ClientPermissions = Model.ClientPermissions == null
                        ? new[] {item}
                        : Model.ClientPermissions.Concat(new[] {item}).ToArray();
                    return new MonResolveNewItemResult<MonLocalClientAccessInfoPrototype>(item, false);
                }
                catch (Exception ex)
                {
                    var messageBoxVm = MonMessageBoxViewModel.Show(
                        ex.Message, MonBrandingUtils.FULL_APPLICATION_NAME,
                        MonMessageBoxButton.OK,
                        MonMessageBoxImage.Asterisk, null, null, null, null, true);

                    await MonInteractions.ShowMessageBox.Handle(messageBoxVm);
                    return new MonResolveNewItemResult<MonLocalClientAccessInfoPrototype>(null, true);
                }
            }

            return new MonResolveNewItemResult<MonLocalClientAccessInfoPrototype>(null, true);
        }

        /// <summary>
        /// Deletion works on a copy of the current prototypes: it removes the models of the
        /// requested rows and writes the result back. Deleting both of two prototypes stores null.
        /// The requested rows are returned paired with false.
        /// </summary>
        protected override Task<MonResolveDeleteItemsResult<MonClientAccessPrototypeCollectionItemViewModel>> ResolveDeleteItems(IList<MonClientAccessPrototypeCollectionItemViewModel> requiredItems)
        {
            var newItems = Model.ClientPermissions.ToList();
            newItems.RemoveRange(requiredItems.Select(x => x.Model));
            Model.ClientPermissions = newItems.IsEmpty() ? null : newItems.ToArray();

            return Task.FromResult<MonResolveDeleteItemsResult<MonClientAccessPrototypeCollectionItemViewModel>>(
                new MonResolveDeleteItemsResult<MonClientAccessPrototypeCollectionItemViewModel>(requiredItems, false));
        }
    }

    public sealed class MonClientAccessPrototypeListAdapter : MonClientAccessListAdapter<MonClientAccessPrototypeCollectionViewModel>
    {
        readonly IMonContext _context;

        public MonClientAccessPrototypeListAdapter(IObservable<IMonViewModelBase> ownerSelector, IMonContext context, IObservable<bool> enabler)
            : base(ownerSelector, enabler)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
        }

        /// <summary>
        /// The bound view model passed in is not used here. Each call creates a new collection with
        /// the adapter's context.
        /// </summary>
        public override Func<IMonPropertyListViewModel, MonClientAccessPrototypeCollectionViewModel> CreateCollection =>
            bound => new MonClientAccessPrototypeCollectionViewModel(_context);
    }
}
