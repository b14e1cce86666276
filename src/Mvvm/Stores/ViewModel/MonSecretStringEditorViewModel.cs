/*
 * Asks for a secret string or token for a REST store provider in a multiline input dialog, and
 * stores the typed text as the value only when the dialog returns OK.
 */
using System.Reactive.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Stores.Rest;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Stores.ViewModel
{
    public class MonSecretStringEditorViewModel : MonPropertyViewerButtonEditorViewModel<IMonRestStoreProvider, string>
    {
        protected override string DefaultValue => string.Empty;
        protected override async Task EditorCommandHandler()
        {
            // The dialog opens empty rather than with the current Value, so the stored secret is
            // not shown and each confirmed edit replaces it outright.
            MonMessageBoxViewModel vm = MonMessageBoxViewModel.InputText(
                Resources.Text_MonRestProviderSettings_Please_specify_a_secret_string_or_token,
                MonBrandingUtils.FULL_APPLICATION_NAME,
                MonMessageBoxImage.None,
                MonMessageBoxInputMode.Multiline,
                string.Empty);

            if (await MonInteractions.ShowMessageBox.Handle(vm) == MonMessageBoxResult.OK)
            {
                Value = vm.Input;
            }
        }
    }
}
