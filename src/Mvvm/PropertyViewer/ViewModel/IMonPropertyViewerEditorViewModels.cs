using System.Collections.ObjectModel;
using System.Windows.Input;
using Avalonia.Media;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    /// <summary>
    /// A plain text label.
    /// </summary>
    public interface IMonPropertyViewerLabelViewModel : IMonPropertyViewerControlViewModelBase
    {
        string Label { get; set; }
    }

    public interface IMonPropertyViewerTextFieldViewModel : IMonPropertyViewerInputControlViewModel<string>
    {
        TextAlignment TextAlignment { get; set; }
        bool AcceptReturn { get; set; }
    }

    public interface IMonPropertyViewerCheckboxViewModel : IMonPropertyViewerInputControlViewModel<bool>
    {
    }

    public interface IMonPropertyViewerRadioButtonViewModel : IMonPropertyViewerInputControlViewModel<bool>
    {
        string SecondaryLabel { get; set; }
    }

    public interface IMonPropertyViewerCodeEditorViewModel : IMonPropertyViewerInputControlViewModel<string>
    {
        string SyntaxHighlighting { get; set; }
    }

    /// <summary>
    /// A list of check boxes over the bits of a long value.
    /// </summary>
    public interface IMonPropertyViewerCheckListViewModel : IMonPropertyViewerInputControlViewModel<long>
    {
        ObservableCollection<MonPropertyViewerCheckListItemViewModel> Checkboxes { get; }
        string Header { get; set; }

        void CheckboxChanged(MonPropertyViewerCheckListItemViewModel item, bool value);
    }

    /// <summary>
    /// A certificate editor with import, reset and view commands.
    /// </summary>
    public interface IMonPropertyViewerSslViewModel : IMonPropertyViewerInputControlViewModel<MonX509Bundle>
    {
        ICommand ImportCustomCaCommand { get; }
        ICommand ResetCustomCaCommand { get; }
        ICommand ViewCustomCaCommand { get; }
        bool UsePfx { get; }
    }

    /// <summary>
    /// An editor that is a single button.
    /// </summary>
    public interface IMonPropertyViewerButtonEditorViewModel : IMonPropertyViewerControlViewModelBase
    {
        ICommand EditorCommand { get; }
    }

    /// <summary>
    /// A button with a drop-down menu; every menu item runs ClickCommand with its own parameter.
    /// </summary>
    public interface IMonPropertyViewerDropDownButtonEditorViewModel : IMonPropertyViewerControlViewModelBase
    {
        ICommand ClickCommand { get; }
        MonSortedObservableCollection<MonToolbarDropDownMenuItemViewModel, MonWeightedAlphanumericItem> MenuItems { get; }
    }

    /// <summary>
    /// An editor that presents an inner view model through its own template.
    /// </summary>
    public interface IMonPropertyViewerTemplateControlViewModel : IMonPropertyViewerControlViewModelBase
    {
        object UnknownContext { get; }
    }
}
