/*
 * Lazy tree item model that carries a typed handle, which must not be null. It passes isLoader
 * false and the same handle to the base as UnknownHandle, so the handle is reachable typed through
 * Handle and untyped through UnknownHandle.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.Trees.Model
{
    public class MonLazyTreeItemModel<THandle> : MonLazyTreeItemModelBase, IMonLazyTreeItemModel<THandle>
    {
        public MonLazyTreeItemModel(Func<IMonLazyTreeItemModelBase, Task<IEnumerable<IMonLazyTreeItemModelBase>>> getNextItemsAsync, Func<IMonLazyTreeItemModelBase, string> getTitle, Func<IMonLazyTreeItemModelBase, object> getIcon, Func<IMonLazyTreeItemModelBase, Exception, MonLazyErrorInfo> errorHandler, Func<IMonLazyTreeItemModelBase, int> getWeight, THandle handle) : base(false, getNextItemsAsync, getTitle, getIcon, errorHandler, getWeight, handle)
        {
            // For a value-type THandle this comparison is always false, so only reference or
            // nullable handles can throw here.
            if (handle == null)
            {
                throw new ArgumentNullException(nameof(handle));
            }

            Handle = handle;
        }

        public THandle Handle { get; }
    }
}
