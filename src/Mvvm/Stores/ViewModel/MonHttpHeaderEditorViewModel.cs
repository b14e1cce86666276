/*
 * Edits the HTTP header map of a REST store provider through a text dialog. The current map is
 * turned into text, shown in a multiline input box, and parsed back into a new map only when the
 * user confirms with OK.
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
    public class MonHttpHeaderEditorViewModel : MonPropertyViewerButtonEditorViewModel<IMonRestStoreProvider, MonHttpHeaderMap>
    {
        /// <summary>
        /// Each read builds a new empty map, so callers never share one default instance.
        /// </summary>
        protected override MonHttpHeaderMap DefaultValue => new MonHttpHeaderMap();
        protected override async Task EditorCommandHandler()
        {
            string headers = MonHttpHeaderMap.GetDisplayText(Value);

            MonMessageBoxViewModel vm = MonMessageBoxViewModel.InputText(
                Resources.Text_MonRestProviderSettings_SetHeadersHandler,
                MonBrandingUtils.FULL_APPLICATION_NAME,
                MonMessageBoxImage.None,
                MonMessageBoxInputMode.Multiline,
                headers);

            // Cancel or any other result leaves Value untouched.
            if (await MonInteractions.ShowMessageBox.Handle(vm) == MonMessageBoxResult.OK)
            {
                Value = MonHttpHeaderMap.Parse(vm.Input);
            }
        }
    }
}
