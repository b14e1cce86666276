/*
 * Window that loads its layout from XAML and closes with an Ok or Cancel result from two click
 * handlers.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.View
{
    public partial class MonOpcUaAddressEditorWindow : Window
    {
        public MonOpcUaAddressEditorWindow()
        {
            InitializeComponent();
        }


        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        void BtnOkClick(object sender, RoutedEventArgs e)
        {
            // The value given to Close becomes the result of the opener's ShowDialog task.
            this.Close(MonEditorDialogResult.Ok);
        }

        void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            this.Close(MonEditorDialogResult.Cancel);
        }
    }

}
