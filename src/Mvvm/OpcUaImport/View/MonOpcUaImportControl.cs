/*
 * Code-behind for a user control whose layout is loaded from its XAML on construction.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Briretec.Mos.Administrator.Mvvm.OpcUaImport.View
{
    public partial class MonOpcUaImportControl : UserControl
    {
        public MonOpcUaImportControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
