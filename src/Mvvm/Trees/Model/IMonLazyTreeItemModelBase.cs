using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.Trees.Model
{
    /// <summary>
    /// Model of a lazy tree node: how to load its children, its title, icon, weight and errors.
    /// </summary>
    public interface IMonLazyTreeItemModelBase
    {
        bool IsLoader { get; }

        Func<IMonLazyTreeItemModelBase, Task<IEnumerable<IMonLazyTreeItemModelBase>>> GetNextItemsAsync { get; }

        Func<IMonLazyTreeItemModelBase, string> GetTitle { get; }

        Func<IMonLazyTreeItemModelBase, object> GetIcon { get; }

        Func<IMonLazyTreeItemModelBase, Exception, MonLazyErrorInfo> ErrorHandler { get; }

        Func<IMonLazyTreeItemModelBase, int> GetWeight { get; }

        object UnknownHandle { get; }
    }

    /// <summary>
    /// Lazy tree node model carrying a handle of a known type.
    /// </summary>
    public interface IMonLazyTreeItemModel<out THandle> : IMonLazyTreeItemModelBase
    {
        THandle Handle { get; }
    }
}
