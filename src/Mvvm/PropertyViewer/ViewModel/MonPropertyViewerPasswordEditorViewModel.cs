/*
 * Edits a string property through a password dialog opened by the editor button, rather than by
 * typing in place, and stores the result through the inherited Value setter.
 */
using System.Reactive.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerPasswordEditorViewModel<TSource> : MonPropertyViewerButtonEditorViewModel<TSource, string>
    {
        private readonly string _windowText;

        public MonPropertyViewerPasswordEditorViewModel(string windowText)
        {
            _windowText = windowText;
        }

        /// <summary>
        /// Passes null, so the dialog falls back to the resource prompt text.
        /// </summary>
        public MonPropertyViewerPasswordEditorViewModel() : this(default)
        {
        }

        protected override string DefaultValue => string.Empty;

        protected override async Task EditorCommandHandler()
        {
            var s = MonMessageBoxViewModel.InputPassword(_windowText ?? Resources.Text_PasswordEditor_PleaseEnterPassword, MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxImage.Question);
            if (await MonInteractions.ShowMessageBox.Handle(s) == MonMessageBoxResult.OK)
            {
                // Only an OK result writes; cancelling leaves Value and the model untouched.
                Value = s.Password;
            }
        }
    }
}
