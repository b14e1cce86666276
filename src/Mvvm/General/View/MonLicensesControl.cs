/*
 * Code-behind for an Avalonia user control whose constructor loads the matching XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Briretec.Mos.Administrator.Mvvm.General.View
{
    public partial class MonLicensesControl : UserControl
    {
        public MonLicensesControl()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
