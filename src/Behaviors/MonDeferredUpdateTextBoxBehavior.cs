/*
 * Holds back a TextBox's text from its binding until Enter is pressed or the box loses focus. A
 * commit copies the box's text into the bindable Text property. Any real change of Text, from a
 * commit or from the binding, is written back into the box. Binding validation errors for Text are
 * shown on the box.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Xaml.Interactivity;

namespace Briretec.Mos.Administrator.Behaviors
{
    public class MonDeferredUpdateTextBoxBehavior : Behavior<TextBox>
    {
        /// <summary>
        /// Two-way by default and registered with data validation enabled, which is what lets
        /// UpdateDataValidation receive the binding's errors.
        /// </summary>
        public static readonly DirectProperty<MonDeferredUpdateTextBoxBehavior, String>
            TextProperty = AvaloniaProperty.RegisterDirect<MonDeferredUpdateTextBoxBehavior, String>(nameof(Text),
            o => o.Text, (o, v) => o.Text = v, default, BindingMode.TwoWay, true);

        private string _text;

        static MonDeferredUpdateTextBoxBehavior()
        {
            TextProperty.Changed.Subscribe(e => ((MonDeferredUpdateTextBoxBehavior) e.Sender).OnBindingValueChanged());
        }

        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.LostFocus += OnLostFocus;
                AssociatedObject.KeyDown += OnKeyDown;
            }

            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.LostFocus -= OnLostFocus;
                AssociatedObject.KeyDown -= OnKeyDown;
            }

            base.OnDetaching();
        }

        private void OnKeyDown(object? sender, KeyEventArgs e)
        {
            if (AssociatedObject != null)
            {
                if (e.Key == Key.Enter)
                {
                    // Modifier keys are not checked, so Shift+Enter commits as well.
                    Text = AssociatedObject.Text;
                }
            }
        }

        private void OnLostFocus(object? sender, RoutedEventArgs e)
        {
            if (AssociatedObject != null)
            {
                Text = AssociatedObject.Text;
            }
        }

        public String Text
        {
            get => _text;
            // Raises TextProperty.Changed only on a real change, so committing unchanged text
            // writes nothing back to the box.
            set => SetAndRaise(TextProperty, ref _text, value);
        }

        /// <summary>
        /// The bound value's validation error is shown on the box.
        /// </summary>
        protected override void UpdateDataValidation(AvaloniaProperty property, BindingValueType state, Exception? error)
        {
            // Only errors reported for TextProperty are applied, and only while the behavior is
            // attached to a box.
            if (property == TextProperty && AssociatedObject != null)
            {
                DataValidationErrors.SetError(AssociatedObject, error);
            }
        }

        private void OnBindingValueChanged()
        {
            if (AssociatedObject != null)
            {
                // Runs for both binding updates and commits; after a commit it assigns the box the
                // same text it already holds.
                AssociatedObject.Text = Text;
            }
        }
    }
}
