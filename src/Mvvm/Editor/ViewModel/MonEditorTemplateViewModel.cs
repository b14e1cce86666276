/*
 * Base view model for editor dialogs, holding title, hint, button captions, a completion command
 * and a typed bound object. The title starts as the full application name and the buttons as "OK"
 * and "Cancel". Each property raises change notifications through ReactiveUI. CompleteCommand
 * exists only after InitializeCore has run, so anything that binds it before initialization sees
 * null.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Editor.ViewModel
{
    public abstract class MonEditorTemplateViewModel<TBound, TModel>
        : MonViewModelBase<TModel>, IMonEditorTemplateViewModel, IMonKnownBoundViewModel<TBound>
    {
        private string _title = MonBrandingUtils.FULL_APPLICATION_NAME;
        private string _hint;
        private string _completeButtonText = "OK";
        private string _cancelButtonText = "Cancel";

        private ReactiveCommand<Unit, bool> _completeCommand;

        /// <summary>
        /// The command is null if initialization never ran, hence the null-conditional dispose.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            CompleteCommand?.Dispose();
        }

        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);

            // The command can always execute, and each execution yields the bool produced by
            // CompleteHandler.
            CompleteCommand = ReactiveCommand.CreateFromTask(async () => await CompleteHandler(), Observable.Return(true));
        }

        /// <summary>
        /// Derived editors override this to supply the completion result. The base version
        /// completes at once with true.
        /// </summary>
        protected virtual Task<bool> CompleteHandler()
        {
            return Task.FromResult(true);
        }

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public string Hint
        {
            get => _hint;
            set => this.RaiseAndSetIfChanged(ref _hint, value);
        }

        public string CompleteButtonText
        {
            get => _completeButtonText;
            set => this.RaiseAndSetIfChanged(ref _completeButtonText, value);
        }

        public string CancelButtonText
        {
            get => _cancelButtonText;
            set => this.RaiseAndSetIfChanged(ref _cancelButtonText, value);
        }

        public ReactiveCommand<Unit, bool> CompleteCommand
        {
            get => _completeCommand;
            private set => this.RaiseAndSetIfChanged(ref _completeCommand, value);
        }

        /// <summary>
        /// Stores the object this editor is bound to and rejects null with ArgumentNullException.
        /// </summary>
        public void SetBound(TBound bound)
        {
            if (bound == null)
                throw new ArgumentNullException(nameof(bound));

            KnownBound = bound;
        }

        /// <summary>
        /// Returns the same value as KnownBound, typed as object.
        /// </summary>
        public object Bound => KnownBound;
        public TBound KnownBound { get; private set; }
    }
}
