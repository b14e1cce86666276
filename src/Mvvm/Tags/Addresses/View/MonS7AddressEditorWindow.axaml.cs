/*
 * Avalonia dialog window whose XAML layout is loaded at construction; its OK and Cancel handlers
 * close it with a MonEditorDialogResult, which Avalonia passes back as the result of the dialog.
 */
using Avalonia.Interactivity;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.View {
    public partial class MonS7AddressEditorWindow : Window {
        public MonS7AddressEditorWindow() {
            // Loading the XAML here builds the window's visual tree, so it must run before any
            // control in the layout is used.
            InitializeComponent();
        }

        private void InitializeComponent() {
            AvaloniaXamlLoader.Load(this);
        }

        private void BtnOkClick(object sender, RoutedEventArgs e) {
            Close(MonEditorDialogResult.Ok);
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e) {
            Close(MonEditorDialogResult.Cancel);
        }
    }
}
