/*
 * Moves keyboard focus to the node container of the TreeView's newly selected item, so the focused
 * node follows selection changes made in code or through binding.
 */
using System;
using System.Reactive.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Xaml.Interactivity;

namespace Briretec.Mos.Administrator.Behaviors
{
    public class MonTreeViewSelectionBehavior : Behavior<TreeView>
    {
        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.PropertyChanged += OnPropertyChanged;
            }
            
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            
            if (AssociatedObject != null)
            {
                AssociatedObject.PropertyChanged -= OnPropertyChanged;
            }
        }

        private void OnPropertyChanged(object? sender, AvaloniaPropertyChangedEventArgs e)
        {
            if (AssociatedObject == null)
                return;
            
            if (e.Property == TreeView.SelectedItemProperty && e.NewValue is not null)
            {
                TreeView tree = (TreeView) sender!;
                // TreeContainerFromItem searches nested levels too, so a selected child node's
                // container is found. It gives null when the node has no container, and then
                // nothing is focused.
                Control? itemContainer = tree.TreeContainerFromItem(tree.SelectedItem);
                // Focus is left alone when it is already inside the node.
                if (itemContainer is not null && !itemContainer.IsKeyboardFocusWithin)
                {
                    itemContainer.Focus();
                }
            }
        }
    }
}
