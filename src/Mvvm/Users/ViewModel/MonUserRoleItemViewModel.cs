/*
 * Handles one role row in a user's role list. Adding grants the row's role to the user. Removing
 * finds the user's link by the role's stamp id and revokes the role held by that link, and it does
 * nothing when no link is found.
 */
using Briretec.Mos.Administrator.Mvvm.ReferenceList.Model;
using Briretec.Mos.Administrator.Mvvm.ReferenceList.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Administrator.Mvvm.Users.ViewModel
{
	public class MonUserRoleItemViewModel : MonReferenceListItemViewModel<MonRole, MonUser, MonUserRole>
	{
		protected override void AddReferenceTo(MonUser owner)
		{
			owner.GrantRole(Model.Subject);
		}

		protected override void RemoveReferenceFrom(MonUser owner)
		{
			var mapping = ((IMonHierarchicalNodeInternal<MonStampId, MonUserRole>) owner).Collection?.GetItemById(MonStampId.CreateFrom(Model.Subject));
			if (mapping != null)
			{
				owner.RevokeRole(mapping.Role);
			}
		}
	}
}
