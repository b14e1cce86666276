/*
 * Lets a double-tap on an image or text block inside a device tree row start renaming that row,
 * through the rename command of the row's view model.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.VisualTree;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.Devices.View
{
    public partial class MonDevicesControl : UserControl
    {
        public MonDevicesControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Only taps whose source is an Image or a TextBlock count, so taps on other parts of a row
        /// do nothing. The row is the nearest TreeViewItem above the source, and the command runs
        /// only when it exists and CanExecute(null) is true.
        /// </summary>
        private void InputElement_OnDoubleTapped(object sender, RoutedEventArgs e)
        {
            if (e.Source is Image || e.Source is TextBlock)
            {
                var parentTreeItem = (e.Source as Control)
                    ?.FindAncestorOfType<TreeViewItem>();

                if (parentTreeItem?.DataContext is IMonTreeEditableItemViewModelBase vm)
                {
                    if (vm.RenameTreeItemCommand?.CanExecute(null) == true)
                        vm.RenameTreeItemCommand.Execute(null);
                }

            }
        }
    }
}
