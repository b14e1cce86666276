/*
 * List-item view model for one role. After the base setup, the super role gets a help icon and
 * explanatory text saying it cannot be renamed or deleted.
 */
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Security;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Roles.ViewModel
{
    public class MonRoleCollectionItemViewModel : MonContextCollectionItem<MonRole>
    {
        protected override void InitializeCore(MonRole model)
        {
            base.InitializeCore(model);
            // Ordinary roles keep whatever icon and text the base initialization set.
            if (MonRole.IsSuperRole(model))
            {
                Icon = MonAdminConstants.IconHelpAction16;
                IconText = Resources.Text_RoleCollectionItemViewModel_YouCantRenameDelete;
            }
        }
    }
}
