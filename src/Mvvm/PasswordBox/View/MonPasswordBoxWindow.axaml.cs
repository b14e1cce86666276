using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PasswordBox.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.PasswordBox.View
{
    /// <summary>
    /// Dialog that asks for a new password; it closes with Ok or Cancel.
    /// </summary>
    public partial class MonPasswordBoxWindow : ReactiveWindow<MonPasswordBoxViewModel>
    {
        public MonPasswordBoxWindow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// OK is only enabled while both entries match.
        /// </summary>
        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            Close(MonEditorDialogResult.Ok);
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            Close(MonEditorDialogResult.Cancel);
        }
    }
}
