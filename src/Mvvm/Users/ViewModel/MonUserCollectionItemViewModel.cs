/*
 * Row view model for one user. After the base initialization, a super user gets the help icon and
 * an explanatory resource text; other users keep what the base set.
 */
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Users.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Administrator.Mvvm.Users.ViewModel
{
	public class MonUserCollectionItemViewModel : MonContextCollectionItem<MonUser>
	{
		protected override void InitializeCore(MonUser model)
		{
			base.InitializeCore(model);
			if (MonUser.IsSuperUser(model))
			{
				this.Icon = MonAdminConstants.IconHelpAction16;
				this.IconText = Properties.Resources.Text_UserCollectionItemViewModel_YouCantRenameDeleteOrChange;
			}
		}

		public MonUserCollectionItemViewModel()
		{
		}
	}
}
