/*
 * Loads its window layout from XAML and closes with either an Ok or a Cancel result from two
 * button handlers, which the caller awaiting the shown dialog receives.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.View
{
    public partial class MonSnmpAddressEditorWindow : Window
    {
        public MonSnmpAddressEditorWindow()
        {
            // The XAML load wires up the controls and these Click handlers.
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            // A caller awaiting ShowDialog gets this value back.
            Close(MonEditorDialogResult.Ok);
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            Close(MonEditorDialogResult.Cancel);
        }
    }
}
