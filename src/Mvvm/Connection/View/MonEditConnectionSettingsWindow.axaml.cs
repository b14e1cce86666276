using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Connection.ViewModel;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Connection.View
{
    /// <summary>
    /// Dialog that edits one connection; it closes with true when the settings are accepted.
    /// </summary>
    public partial class MonEditConnectionSettingsWindow : ReactiveWindow<MonEditConnectionSettingsViewModel>
    {
        public MonEditConnectionSettingsWindow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Used to handle the edit connection dialog
        /// </summary>
        /// <param name="window">
        /// The window from which to open this dialog
        /// </param>
        /// <param name="inter">
        /// The interaction context
        /// </param>
        public static async Task ShowEditConnectionWindowHandler(
            Window window,
            IInteractionContext<MonEditConnectionSettingsViewModel, bool> inter)
        {
            var editorWindow = new MonEditConnectionSettingsWindow()
            {
                DataContext = inter.Input,
            };

            inter.SetOutput(await editorWindow.ShowDialog<bool>(window));
        }

        /// <summary>
        /// Settings that break a validation rule, e.g. a blank name, are not accepted.
        /// </summary>
        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            if (ViewModel?.Model.HasErrors == true)
                return;
            Close(true);
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            Close(false);
        }
    }
}
