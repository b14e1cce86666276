/*
 * Connects the generic context-collection adapter to a security manager's roles. Each list,
 * create, delete and copy request is forwarded to the matching role method on the wrapped model.
 * Deletes and copies come in two forms: by explicit items or paths, and by a contiguous index
 * span.
 */
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Administrator.Mvvm.Roles.ViewModel
{
    public class MonRoleCollectionAdapter : MonUniversalContextCollectionAdapter<MonSecurityManager, MonRole>
    {
        public MonRoleCollectionAdapter(MonSecurityManager model) : base(model)
        {
        }

        public override IEnumerable<MonRole> GetItems()
        {
            return Model.Roles;
        }

        public override MonRole CreateItem(MonTextId newId, object parameter)
        {
            return Model.CreateRole(newId);
        }

        public override void DeleteItems(IList<MonRole> oldItems)
        {
            Model.DeleteRoles(oldItems);
        }

        public override void DeleteSpan(int index, int count)
        {
            Model.DeleteRoles(index, count);
        }

        public override IList<MonRole> CopyItems(MonTextId[] newIds, MonStrongPath[] paths)
        {
            return Model.CopyRoles(newIds, paths);
        }

        public override IList<MonRole> CopyItems(MonTextId[] newIds, int index, int count)
        {
            return Model.CopyRoles(newIds, index, count);
        }

        public override bool ContainsId(MonTextId id)
        {
            // The manager is cast to its internal hierarchical-node interface to reach the
            // underlying role collection, which answers whether the id is already in use; the
            // explicit cast throws InvalidCastException if the manager does not implement that
            // interface.
            return ((IMonHierarchicalNodeInternal<MonTextId, MonRole>) Model).Collection.ContainsId(id);
        }
    }
}
