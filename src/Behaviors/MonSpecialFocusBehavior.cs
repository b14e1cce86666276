/*
 * Focuses the attached control each time its window is activated, when FocusAfterActivation is set
 * and the control is visible. The window is found as a logical ancestor, both when attaching to
 * subscribe and when detaching to unsubscribe.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.LogicalTree;
using Avalonia.VisualTree;
using Avalonia.Xaml.Interactivity;

namespace Briretec.Mos.Administrator.Behaviors
{
    public class MonSpecialFocusBehavior : Behavior<Control>
    {
        public static readonly StyledProperty<bool> FocusAfterActivationProperty =
            AvaloniaProperty.Register<MonSpecialFocusBehavior, bool>(nameof(FocusAfterActivation));

        public bool FocusAfterActivation
        {
            get => GetValue(FocusAfterActivationProperty);
            set => SetValue(FocusAfterActivationProperty, value);
        }

        protected override void OnAttached()
        {
            // The window is looked up in the logical tree at attach time; if none is found, no
            // activation handler is registered for this attachment.
            var window = AssociatedObject?.FindLogicalAncestorOfType<Window>();
            if (window != null)
            {
                window.Activated += OnActivated;
            }
            
            base.OnAttached();
        }

        private void OnActivated(object? sender, EventArgs e)
        {
            if (FocusAfterActivation)
            {
                // Hidden controls are not focused, even with FocusAfterActivation set.
                if (AssociatedObject?.IsVisible == true)
                {
                    AssociatedObject?.Focus();
                }
            }
        }

        protected override void OnDetaching()
        {
            // Unsubscribes from whichever window the same logical-ancestor lookup finds now.
            var window = AssociatedObject?.FindLogicalAncestorOfType<Window>();
            if (window != null)
            {
                window.Activated -= OnActivated;
            }

            base.OnDetaching();
        }
    }
}
