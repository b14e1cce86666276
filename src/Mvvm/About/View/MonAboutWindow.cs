/*
 * Code-behind for the About window, which loads its XAML on construction and closes when the OK
 * button handler runs.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;

namespace Briretec.Mos.Administrator.Mvvm.About.View
{
    public partial class MonAboutWindow : Window
    {
        public MonAboutWindow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
