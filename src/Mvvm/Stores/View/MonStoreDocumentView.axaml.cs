/*
 * Code-behind for the store document user control; its constructor loads the control's Avalonia
 * XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Briretec.Mos.Administrator.Mvvm.Stores.View
{
    public partial class MonStoreDocumentView : UserControl
    {
        public MonStoreDocumentView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
