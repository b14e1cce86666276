/*
 * Holds back a code editor's text from its binding until a keyboard shortcut is pressed or the
 * editor loses focus. A commit copies the editor's text into the bindable Text property. Changes
 * arriving from the binding are written into the editor. A suspend flag stops a keyboard commit
 * from writing its own text back into the editor.
 */
using System;
using System.Runtime.InteropServices;
using Avalonia;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Xaml.Interactivity;
using AvaloniaEdit;

namespace Briretec.Mos.Administrator.Behaviors
{
    public class MonDeferredUpdateTextEditorBehavior : Behavior<TextEditor>
    {
        public static readonly DirectProperty<MonDeferredUpdateTextEditorBehavior, String>
            TextProperty = AvaloniaProperty.RegisterDirect<MonDeferredUpdateTextEditorBehavior, String>(nameof(Text),
            o => o.Text, (o, v) => o.Text = v, default, BindingMode.TwoWay, true);

        private string _text;
        /// <summary>
        /// True during a keyboard commit, so the Changed handler leaves the editor's text alone.
        /// </summary>
        private bool _suspendBindingValueChanged;

        static MonDeferredUpdateTextEditorBehavior()
        {
            TextProperty.Changed.Subscribe(e => ((MonDeferredUpdateTextEditorBehavior) e.Sender).OnBindingValueChanged());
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
            try
            {
                _suspendBindingValueChanged = true;
                if (AssociatedObject != null)
                {
                    // The commit shortcut is Cmd+Enter on macOS and Ctrl+Enter elsewhere. The
                    // modifiers must match exactly, so Ctrl+Shift+Enter does not commit.
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                    {
                        if ((e.Key == Key.Enter) && (e.KeyModifiers == KeyModifiers.Meta))
                        {
                            Text = AssociatedObject.Text;
                        }
                    }
                    else
                    {
                        if ((e.Key == Key.Enter) && (e.KeyModifiers == KeyModifiers.Control))
                        {
                            Text = AssociatedObject.Text;
                        }
                    }
                }
            }
            finally
            {
                // Reset in finally, so a throwing setter cannot leave write-backs turned off.
                _suspendBindingValueChanged = false;
            }
        }

        private void OnLostFocus(object? sender, RoutedEventArgs e)
        {
            if (AssociatedObject != null)
            {
                // There is no suspension here, so a focus-loss commit that changes Text also runs
                // OnBindingValueChanged and assigns that text to the editor.
                Text = AssociatedObject.Text;
            }
        }

        public String Text
        {
            get => _text;
            set => SetAndRaise(TextProperty, ref _text, value);
        }

        private void OnBindingValueChanged()
        {
            // Skips only commits made from OnKeyDown; values arriving from the binding reach the
            // editor whenever it is attached.
            if (_suspendBindingValueChanged)
            {
                return;
            }
            if (AssociatedObject != null)
            {
                AssociatedObject.Text = Text;
            }
        }
    }
}
