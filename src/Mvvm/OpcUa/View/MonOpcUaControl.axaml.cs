using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Briretec.Mos.Administrator.Mvvm.OpcUa.View
{
    /// <summary>
    /// View of the OPC UA document; its pages come from the document's property viewer.
    /// </summary>
    public partial class MonOpcUaControl : UserControl
    {
        public MonOpcUaControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
