using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel.Collections;

namespace Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel
{
    /// <summary>
    /// Element of a toolbar; covariant, so every element is listed as IMonToolbarElementViewModel&lt;object&gt;.
    /// </summary>
    public interface IMonToolbarElementViewModel<out TModel> : IMonKnownViewModel<TModel>,
        IMonKnownBoundViewModel<IMonKnownViewModel<object>>, IMonIndexInfoProvider
    {
    }

    /// <summary>
    /// Toolbar label showing a text and an optional icon.
    /// </summary>
    public interface IMonToolbarLabelViewModel : IMonViewModelBase
    {
        string Text { get; }

        bool ShowIcon { get; set; }

        object Icon { get; set; }
    }

    /// <summary>
    /// Toolbar text field whose text is passed on to its target after a short wait.
    /// </summary>
    public interface IMonToolbarTextFieldViewModel : IMonViewModelBase
    {
        string Text { get; set; }

        string Watermark { get; set; }

        int WaitMilliseconds { get; set; }
    }
}
