/*
 * Dialog window whose layout is loaded from XAML at construction; its OK and Cancel handlers close
 * it and return MonEditorDialogResult.Ok or Cancel to the code that opened it.
 */
namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.View {
    using Avalonia;
    using Avalonia.Controls;
    using Avalonia.Controls.Primitives;
    using Avalonia.Interactivity;
    using Avalonia.Markup.Xaml;
    using Avalonia.Markup.Xaml.MarkupExtensions;
    using Avalonia.Markup.Xaml.Templates;
    using Avalonia.Media;
    using Avalonia.Styling;
    using AvaloniaEdit;
    using AvaloniaEdit.Highlighting;
    using AvaloniaEdit.Highlighting.Xshd;
    using Briretec.Mos.Administrator.Mvvm.Common;
    using Briretec.Mos.Administrator.Utils;
    using Briretec.Mos.Core;
    using Briretec.Mos.Core.DataTypes;
    using Briretec.Mos.Devices.Modbus.Addresses;
    
    
    public partial class MonModbusDataAddressEditorWindow : Window {

        public MonModbusDataAddressEditorWindow() {
            // The XAML must be loaded here so the window's content exists before it is shown.
            this.InitializeComponent();
        }

        private void InitializeComponent() {
            AvaloniaXamlLoader.Load(this);
        }
        
        private void BtnOkClick(object sender, RoutedEventArgs e) {
            // Closing with a value completes the caller's ShowDialog task with that result; the
            // Cancel handler does the same with Cancel.
            this.Close(MonEditorDialogResult.Ok);
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e) {
            this.Close(MonEditorDialogResult.Cancel);
        }
    }
}
