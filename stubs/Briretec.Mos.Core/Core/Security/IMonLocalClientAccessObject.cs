// Stand-in for the maker's core library: objects with client access of their own.
using System.Collections.Generic;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Security
{
    /// <summary>
    /// An object (device, tag, time series, store, expression) whose clients' permissions are given
    /// per role, overriding the role's defaults. One entry per role; ChildItemsChanged reports
    /// added and removed entries. <see cref="MonLocalClientAccessInfo.AddTo"/> does the work of
    /// <see cref="CreatePermission"/>.
    /// </summary>
    public interface IMonLocalClientAccessObject : IMonSummaryTrackingObject, IMonHierarchicalNode<MonLocalClientAccessInfo>, IMonProvideObjectMetaInfo
    {
        /// <summary>
        /// The entries in list order (a copy; empty when there are none).
        /// </summary>
        MonLocalClientAccessInfo[] LocalPermissions { get; }

        /// <summary>
        /// Adds an entry for <paramref name="role"/> without permissions. Throws DuplicateIdException
        /// when the role has one already, ArgumentException for the super role.
        /// </summary>
        MonLocalClientAccessInfo CreatePermission(MonRole role);

        void DeletePermissions(IList<MonLocalClientAccessInfo> permissions);

        /// <summary>
        /// Deletes <paramref name="count"/> entries from <paramref name="index"/>.
        /// </summary>
        void DeletePermissions(int index, int count);
    }
}
