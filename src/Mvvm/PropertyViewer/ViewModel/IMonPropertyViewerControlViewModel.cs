using System;
using Avalonia;
using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    /// <summary>
    /// The placement of one editor in the page grid, and its enabled state.
    /// </summary>
    public interface IMonPropertyViewerControlViewModelBase : IMonViewModelBase
    {
        int BlockNumber { get; }
        int Offset { get; }
        int GridRow { get; }
        int GridColumn { get; }
        int GridColumnSpan { get; set; }
        Thickness Margin { get; set; }
        bool IsEnabled { get; }

        void SetPosition(int blockNumber, int offset, int gridRow, int gridColumn);

        void SetEnabler(IObservable<bool> enabler);
    }

    /// <summary>
    /// An editor of a property page over its control model.
    /// </summary>
    public interface IMonPropertyViewerControlViewModel<out TModel> : IMonPropertyViewerElementViewModel<TModel>, IMonPropertyViewerControlViewModelBase
    {
    }
}
