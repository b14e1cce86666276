/*
 * A dialog window that closes with an Ok or Cancel result from its buttons. Double-tapping inside
 * a tree item also closes it with Ok, but only when that item's view model allows selection.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.VisualTree;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.Selectors.View
{
    public partial class MonSingleSelectionTreeWindow : Window
    {
        public MonSingleSelectionTreeWindow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void InputElement_OnDoubleTapped(object sender, RoutedEventArgs e)
        {
            // The tap source can be any control inside the item's template, so the handler walks
            // up to the enclosing TreeViewItem and reads its DataContext. A tap outside any item,
            // or on a node whose AllowSelection is false, leaves the window open.
            if (e.Source is Control control &&
                control.FindAncestorOfType<TreeViewItem>() is {} treeViewItem &&
                treeViewItem.DataContext is MonContextObjectSelectionTreeItemViewModel itemViewModel &&
                itemViewModel.AllowSelection)
            {
                Close(MonEditorDialogResult.Ok);
            }
        }

        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            Close(MonEditorDialogResult.Ok);
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            Close(MonEditorDialogResult.Cancel);
        }
    }
}
