/*
 * Collection item view model that keeps HasAssignedPermissions in step with the model's local
 * permissions, recomputing it whenever the model reports a change to its child items.
 */
using Briretec.Mos.Core.ObjectModel;
using ReactiveUI;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Administrator.Mvvm.ClientAccess.ViewModel
{
    public abstract class MonPermissionOwnerCollectionItemViewModel<TModel> 
        : Collection.ViewModel.MonContextCollectionItem<TModel>
        where TModel: IMonTextIdObject, IMonLocalClientAccessObject
    {
        bool _hasAssignedPermissions;

        public override void Dispose()
        {
            base.Dispose();
            Model.ChildItemsChanged -= PermissionsChanged;
        }

        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);
            model.ChildItemsChanged += PermissionsChanged;
            // Calls the handler once directly so the flag reflects permissions that already exist
            // before any change event fires.
            PermissionsChanged(null, null);
        }

        void PermissionsChanged(object sender, IMonCollectionChangedArgs<MonLocalClientAccessInfo> e) =>
            HasAssignedPermissions = Model.LocalPermissions?.Length > 0;

        public bool HasAssignedPermissions
        {
            get => _hasAssignedPermissions;
            // RaiseAndSetIfChanged raises a change notification only when the new value differs
            // from the stored one.
            private set => this.RaiseAndSetIfChanged(ref _hasAssignedPermissions, value);
        }
    }
}
