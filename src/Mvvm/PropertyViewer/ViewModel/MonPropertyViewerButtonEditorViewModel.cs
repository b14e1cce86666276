/*
 * Base for input editors that open a separate editing action from a button. Subclasses supply the
 * async handler and can gate it with a can-execute observable.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public abstract class MonPropertyViewerButtonEditorViewModel<TSource, TTargetValue> : MonPropertyViewerInputControlViewModel<TSource, TTargetValue>, IMonPropertyViewerButtonEditorViewModel
    {
        private ICommand _editorCommand;

        protected abstract Task EditorCommandHandler();

        protected override void InitializeCore(MonInputPropertyAccessor<TSource, TTargetValue> model)
        {
            base.InitializeCore(model);
            // The command exists only after InitializeCore has run; before that EditorCommand is
            // null.
            EditorCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                await EditorCommandHandler();
            }, EditorCommandCanExecute());
        }

        /// <summary>
        /// It is read once, when the command is built. The default always allows execution.
        /// </summary>
        protected virtual IObservable<bool> EditorCommandCanExecute()
        {
            return Observable.Return(true);
        }

        public ICommand EditorCommand
        {
            get => _editorCommand;
            private set => this.RaiseAndSetIfChanged(ref _editorCommand, value);
        }
    }
}
