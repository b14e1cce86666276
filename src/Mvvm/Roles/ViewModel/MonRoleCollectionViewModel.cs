/*
 * Role list view model that plugs roles into the generic collection machinery. The base class asks
 * it for a new item view model per role and for the adapter that carries out list operations on
 * the security manager.
 */
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Administrator.Mvvm.Roles.ViewModel
{
    public class MonRoleCollectionViewModel :
        MonUniversalContextCollectionViewModel<MonRolesDocumentViewModel, MonRoleCollectionItemViewModel,
            MonSecurityManager, MonRole, MonRoleCollectionAdapter>
    {
        public MonRoleCollectionViewModel(MonRolesDocumentViewModel bound) : base(bound)
        {
        }

        protected override MonRoleCollectionItemViewModel CreateItemViewModel()
        {
            return new MonRoleCollectionItemViewModel();
        }

        protected override MonRoleCollectionAdapter CreateAdapter(MonSecurityManager model)
        {
            return new MonRoleCollectionAdapter(model);
        }
    }
}
