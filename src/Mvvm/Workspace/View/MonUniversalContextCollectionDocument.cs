/*
 * Code-behind for a plain user control that only loads its XAML markup at construction, with no
 * further logic.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Briretec.Mos.Administrator.Mvvm.Workspace.View
{
    public partial class MonUniversalContextCollectionDocument : UserControl
    {
        public MonUniversalContextCollectionDocument()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
