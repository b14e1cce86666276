/*
 * Adapts the security manager's user list to the generic context collection. Each override
 * forwards to a matching MonSecurityManager member, so listing, creating, deleting by item list or
 * by index span, and copying by path or by span all go through the manager that the base class
 * holds as Model.
 */
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Users.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Security;
using System.Collections.Generic;

namespace Briretec.Mos.Administrator.Mvvm.Users.ViewModel
{
	public class MonUserCollectionAdapter : MonUniversalContextCollectionAdapter<MonSecurityManager, MonUser>
	{
		public MonUserCollectionAdapter(MonSecurityManager model)
			: base(model)
		{
		}

		public override IEnumerable<MonUser> GetItems()
		{
			return base.Model.Users;
		}

		public override MonUser CreateItem(MonTextId newId, object parameter)
		{
			return base.Model.CreateUser(newId);
		}

		public override void DeleteItems(IList<MonUser> oldItems)
		{
			base.Model.DeleteUsers(oldItems);
		}

		public override void DeleteSpan(int index, int count)
		{
			base.Model.DeleteUsers(index, count);
		}

		public override IList<MonUser> CopyItems(MonTextId[] newIds, MonStrongPath[] paths)
		{
			return base.Model.CopyUsers(newIds, paths);
		}

		public override IList<MonUser> CopyItems(MonTextId[] newIds, int index, int count)
		{
			return base.Model.CopyUsers(newIds, index, count);
		}
		
		public override bool ContainsId(MonTextId id)
		{
			// Checks the manager's id-keyed collection through its internal hierarchical-node
			// interface to see whether the id is already in use.
			return ((IMonHierarchicalNodeInternal<MonTextId, MonUser>)Model).Collection.ContainsId(id);
		}
	}
}
