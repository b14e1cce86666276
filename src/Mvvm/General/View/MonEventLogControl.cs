/*
 * Code-behind for an Avalonia user control that loads its XAML and exposes a data grid name
 * constant.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Briretec.Mos.Administrator.Mvvm.General.View
{
    public partial class MonEventLogControl : UserControl
    {
        public const string DATA_GRID_NAME = "dgEventLog";
        public MonEventLogControl()
        {
            this.InitializeComponent();
        }
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
