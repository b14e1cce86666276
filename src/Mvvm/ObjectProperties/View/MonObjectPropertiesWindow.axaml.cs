/*
 * Code-behind for the object properties window: it loads the window's Avalonia XAML on
 * construction and closes the window when OK is clicked.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Briretec.Mos.Administrator.Utils;

namespace Briretec.Mos.Administrator.Mvvm.ObjectProperties.View {
    public partial class MonObjectPropertiesWindow : Window {
        public MonObjectPropertiesWindow() {
            this.InitializeComponent();
        }

        private void InitializeComponent() {
            AvaloniaXamlLoader.Load(this);
        }

        private void ButtonOkClick(object sender, RoutedEventArgs e) {
            this.Close();
        }
    }
}
