using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel.Collections;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    /// <summary>
    /// An element of a property viewer; it finds its viewer through its bound chain.
    /// </summary>
    public interface IMonPropertyViewerElementViewModel<out TModel> : IMonKnownViewModel<TModel>, IMonBoundViewModelBase, IMonIndexInfoProvider
    {
    }
}
