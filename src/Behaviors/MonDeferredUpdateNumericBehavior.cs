/*
 * Holds back a NumericUpDown's value from its binding until Enter is pressed or the control loses
 * focus. Value is the bindable property, and a commit copies the control's value into it. Any real
 * change of Value, whether from a commit or from the binding, is written back to the control as a
 * decimal.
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
    public class MonDeferredUpdateNumericBehavior : Behavior<NumericUpDown>
    {
        /// <summary>
        /// Two-way by default, with data validation enabled and 0 as the unset value.
        /// </summary>
        public static readonly DirectProperty<MonDeferredUpdateNumericBehavior, Double>
            ValueProperty = AvaloniaProperty.RegisterDirect<MonDeferredUpdateNumericBehavior, Double>(
            nameof(Value), o => o.Value, (o, v) => o.Value = v, 0, BindingMode.TwoWay, true);

        private double _value;

        static MonDeferredUpdateNumericBehavior()
        {
            ValueProperty.Changed.Subscribe(e => ((MonDeferredUpdateNumericBehavior) e.Sender).OnBindingValueChanged());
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
                    // A null control value commits as 0. For example, if Value was 5 and the box
                    // is cleared before Enter, Value becomes 0 and the control is then set to show
                    // 0.
                    Value = (double)(AssociatedObject.Value ?? 0);
                }
            }
        }

        private void OnLostFocus(object? sender, RoutedEventArgs e)
        {
            if (AssociatedObject != null)
            {
                Value = (double)(AssociatedObject.Value ?? 0);
            }
        }

        public double Value
        {
            get => _value;
            // Raises ValueProperty.Changed only when the value actually differs, and that event
            // drives OnBindingValueChanged.
            set => SetAndRaise(ValueProperty, ref _value, value);
        }

        private void OnBindingValueChanged()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.Value = (decimal)Value;
            }
        }
    }
}
