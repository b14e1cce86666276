/*
 * Moves keyboard focus to the container of the newly selected item in a SelectingItemsControl, so
 * the focused item follows selection changes made in code or through binding.
 */
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Generators;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Xaml.Interactivity;

namespace Briretec.Mos.Administrator.Behaviors
{
    public class MonSelectingItemsSelectionBehavior : Behavior<SelectingItemsControl>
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
            if (AssociatedObject != null)
            {
                AssociatedObject.PropertyChanged -= OnPropertyChanged;
            }

            base.OnDetaching();
        }
        
        private void OnPropertyChanged(object? sender, AvaloniaPropertyChangedEventArgs e)
        {
            if (AssociatedObject == null)
                return;
            
            // Only a non-null new selection is handled; clearing the selection leaves focus where
            // it is.
            if (e.Property == SelectingItemsControl.SelectedItemProperty && e.NewValue is not null)
            {
                // ContainerFromItem gives null for an item that has no container, and then nothing
                // is focused.
                Control? itemContainer = ((SelectingItemsControl)sender)?.ContainerFromItem(e.NewValue);
                
                if (itemContainer is not null)
                {
                    // Skipped when focus is already inside the container, so focus on a child
                    // element within the item is not pulled up to the item itself.
                    if (itemContainer.IsKeyboardFocusWithin == false)
                    {
                        itemContainer.Focus();
                    }
                }
            }
        }
    }
}
