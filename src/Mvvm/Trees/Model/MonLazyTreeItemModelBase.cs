/*
 * Immutable base for lazy tree item models. It stores a loader flag, an untyped handle and the
 * delegates that supply an item's children asynchronously, its title, icon, error info and sort
 * weight; each delegate takes the item as its first argument. All values are set once in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.Trees.Model
{
    public abstract class MonLazyTreeItemModelBase : IMonLazyTreeItemModelBase
    {
        /// <summary>
        /// Kept private so GetWeight can substitute a default when none was given.
        /// </summary>
        private readonly Func<IMonLazyTreeItemModelBase, int> _getWeight;

        protected MonLazyTreeItemModelBase(bool isLoader, Func<IMonLazyTreeItemModelBase, Task<IEnumerable<IMonLazyTreeItemModelBase>>> getNextItemsAsync, Func<IMonLazyTreeItemModelBase, string> getTitle, Func<IMonLazyTreeItemModelBase, object> getIcon, Func<IMonLazyTreeItemModelBase, Exception, MonLazyErrorInfo> errorHandler, Func<IMonLazyTreeItemModelBase, int> getWeight, object unknownHandle)
        {
            _getWeight = getWeight;
            IsLoader = isLoader;
            GetNextItemsAsync = getNextItemsAsync;
            GetTitle = getTitle;
            GetIcon = getIcon;
            ErrorHandler = errorHandler;
            UnknownHandle = unknownHandle;
        }

        public bool IsLoader { get; }

        public Func<IMonLazyTreeItemModelBase, Task<IEnumerable<IMonLazyTreeItemModelBase>>> GetNextItemsAsync { get; }

        public Func<IMonLazyTreeItemModelBase, string> GetTitle { get; }

        public Func<IMonLazyTreeItemModelBase, object> GetIcon { get; }

        public Func<IMonLazyTreeItemModelBase, Exception, MonLazyErrorInfo> ErrorHandler { get; }

        /// <summary>
        /// A null weight delegate yields one that returns 0 for every item, so unweighted items all
        /// weigh 0. The other delegates are exposed exactly as passed, null included.
        /// </summary>
        public Func<IMonLazyTreeItemModelBase, int> GetWeight => _getWeight ?? (x => 0);

        public object UnknownHandle { get; }
    }
}
