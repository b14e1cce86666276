/*
 * Avalonia dialog window whose XAML markup is loaded on construction; its OK and Cancel handlers
 * close the window with a matching result value, which the code that opened it as a dialog
 * receives.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;

using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.View
{
    public partial class MonIEC60870AddressEditorWindow : Window
    {
        public MonIEC60870AddressEditorWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Loads the matching XAML, creating the window's controls.
        /// </summary>
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Close(result) ends the dialog and returns the value to its caller.
        /// </summary>
        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            this.Close(MonEditorDialogResult.Ok);
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            this.Close(MonEditorDialogResult.Cancel);
        }
    }
}
