/*
 * Hosts an AvaloniaEdit TextEditor found in the template as PART_TextEditor and links its text to
 * the two-way Code property. Code flows into the editor whenever it changes. Editor text flows
 * back into Code only when the editor loses focus or on Ctrl+Enter (Cmd+Enter on macOS), not on
 * each keystroke. The _suspendBindingValueChanged flag stops a commit from the keyboard being
 * written back into the editor.
 */
using System;
using System.Runtime.InteropServices;
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Media;
using AvaloniaEdit;
using AvaloniaEdit.Highlighting;

namespace Briretec.Mos.Administrator.Controls {
    public class MonCodeEditorControl : TemplatedControl {
        public static readonly StyledProperty<IHighlightingDefinition> SyntaxHighlightingProperty =
            AvaloniaProperty.Register<MonCodeEditorControl, IHighlightingDefinition>(
                nameof(SyntaxHighlighting), HighlightingManager.Instance.GetDefinition("JavaScript"));

        /// <summary>
        /// Binds two-way by default, and the trailing true turns on data validation for the
        /// property.
        /// </summary>
        public static readonly DirectProperty<MonCodeEditorControl, string> CodeProperty = 
            AvaloniaProperty.RegisterDirect<MonCodeEditorControl, string>(
                nameof(Code),
                o => o.Code,
                (o, v) => o.Code = v,
                null,
                Avalonia.Data.BindingMode.TwoWay,
                true);

        private string _code;
        private bool _suspendBindingValueChanged;
        private TextEditor _textEditor;

        static MonCodeEditorControl() {
            CodeProperty.Changed.Subscribe(e => ((MonCodeEditorControl)e.Sender).OnBindingValueChanged());
        }

        /// <summary>
        /// Handlers on the previous editor are removed first, so a re-applied template does not
        /// leave the old part feeding Code.
        /// </summary>
        protected override void OnApplyTemplate(TemplateAppliedEventArgs e) {
            base.OnApplyTemplate(e);

            if (_textEditor != null) {
                _textEditor.LostFocus -= OnLostFocus;
                _textEditor.KeyDown -= OnKeyDown;
            }

            _textEditor = e.NameScope.Find("PART_TextEditor") as TextEditor;
            if (_textEditor != null) {
                // Code set before the template was applied is shown once the editor exists.
                _textEditor.Text = Code;
                _textEditor.LostFocus += OnLostFocus;
                _textEditor.KeyDown += OnKeyDown;

                _textEditor.TextArea.TextView.LinkTextForegroundBrush = new SolidColorBrush(Color.Parse("#FF3890B6"), 1);
            }
        }

        /// <summary>
        /// The flag is raised around the assignment so OnBindingValueChanged does not reset the
        /// editor text while the user is typing. Any other key combination changes nothing.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e) {
            try {
                _suspendBindingValueChanged = true;
                if (_textEditor != null) {
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) {
                        if (e.Key == Key.Enter && e.KeyModifiers == KeyModifiers.Meta) {
                            Code = _textEditor.Text;
                        }
                    }
                    else {
                        if (e.Key == Key.Enter && e.KeyModifiers == KeyModifiers.Control) {
                            Code = _textEditor.Text;
                        }
                    }
                }
            }
            finally {
                _suspendBindingValueChanged = false;
            }
        }

        /// <summary>
        /// No suspend flag here, so a changed Code is written back into the editor as the same
        /// text.
        /// </summary>
        private void OnLostFocus(object sender, Avalonia.Interactivity.RoutedEventArgs e) {
            if (_textEditor != null) {
                Code = _textEditor.Text;
            }
        }

        private void OnBindingValueChanged() {
            if (_suspendBindingValueChanged) {
                return;
            }

            if (_textEditor != null) {
                _textEditor.Text = Code;
            }
        }

        public IHighlightingDefinition SyntaxHighlighting {
            get => GetValue(SyntaxHighlightingProperty);
            set => SetValue(SyntaxHighlightingProperty, value);
        }

        public string Code {
            get => _code;
            set => SetAndRaise(CodeProperty, ref _code, value);
        }
    }
}
