/*
 * Avalonia user control whose visual layout is loaded from its paired XAML when the constructor
 * runs InitializeComponent.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Briretec.Mos.Administrator.Mvvm.Roles.View
{
    public partial class MonRolesControl : UserControl
    {
        public MonRolesControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
