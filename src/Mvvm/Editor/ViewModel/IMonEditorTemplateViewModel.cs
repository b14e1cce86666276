using System;
using System.Reactive;
using Briretec.Mos.Administrator.Mvvm.Common;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Editor.ViewModel
{
    /// <summary>
    /// The view model of an editor dialog: captions and the command that completes it.
    /// </summary>
    public interface IMonEditorTemplateViewModel : IMonViewModelBase, IDisposable
    {
        string Title { get; set; }
        string Hint { get; set; }
        string CompleteButtonText { get; set; }
        string CancelButtonText { get; set; }
        ReactiveCommand<Unit, bool> CompleteCommand { get; }
    }
}
