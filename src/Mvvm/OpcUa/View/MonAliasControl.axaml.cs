using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Briretec.Mos.Administrator.Mvvm.OpcUa.View
{
    /// <summary>
    /// Alias list of the OPC UA page: toolbar, grid and the property viewer of the selected alias.
    /// </summary>
    public partial class MonAliasControl : UserControl
    {
        public MonAliasControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
