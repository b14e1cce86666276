/*
 * Builds the view-model state for a message box: which standard buttons, status icon and input
 * area are visible, what the buttons say, and an optional extra button with its command. The
 * public static factories (Show, ShowEx, InputPassword, InputText) all forward to ShowExInternal.
 * ShowExInternal first switches every button, icon and input flag off, then turns on only the ones
 * the arguments ask for, and fills text and content with defaults where arguments are null. Every
 * property raises a ReactiveUI change notification when its value changes. Result is the
 * exception: it is a plain property.
 */
using System;
using System.Reactive;
using System.Windows.Input;
using Avalonia.Media;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel
{
    public class MonMessageBoxViewModel : MonViewModelBase<MonFakeModel>
    {
        /// <summary>
        /// With these field defaults every button, icon and input area is shown. An instance made
        /// with a plain constructor keeps them all visible; only ShowExInternal narrows them down.
        /// </summary>
        private string                  _message                = "Some message";
        private string                  _password               = string.Empty;
        private string                  _input                  = "Some input";
        private bool                    _buttonOkVisibility     = true;
        private bool                    _buttonCancelVisibility = true;
        private bool                    _buttonYesVisibility    = true;
        private bool                    _buttonNoVisibility     = true;
        private bool                    _statusCriticalError    = true;
        private bool                    _statusOk               = true;
        private bool                    _statusInformation      = true;
        private bool                    _statusWarning          = true;
        private bool                    _statusQuestion         = true;
        private bool                    _button1Visibility      = true;
        private bool                    _passwordBoxVisibility  = true;
        private bool                    _multilineVisibility    = true;
        private bool                    _singleLineVisibility   = true;
        private object                  _okButtonContent        = "OK";
        private object                  _yesButtonContent       = "Yes";
        private object                  _noButtonContent        = "No";
        private object                  _cancelButtonContent    = "Cancel";
        private object                  _button1Content         = "Button1";
        private TextWrapping            _messageWrapping        = TextWrapping.Wrap;
        private ICommand                _button1ClickCommand;
        private string                  _caption;

        /// <summary>
        /// Returns a ready view model without displaying anything. It resets flags, then applies
        /// the button set, icon, message, extra button, input mode, wrapping and button texts, in
        /// that order. For example, YesNo with Question leaves exactly ButtonYesVisibility,
        /// ButtonNoVisibility and StatusQuestion true among those flags.
        /// </summary>
        internal static MonMessageBoxViewModel ShowExInternal(string text, string caption, MonMessageBoxButton button, MonMessageBoxImage icon,
                                                             object yesButtonContent = null, object noButtonContent = null, object okButtonContent = null,
                                                             object cancelButtonContent = null, bool button1Visibility = false, object button1Content = null,
                                                             Action button1Click = null, MonMessageBoxInputMode inputMode = MonMessageBoxInputMode.None,
                                                             string input = "", bool wrapMessage = true)
        {
            // The four standard buttons start hidden, so the switch below only has to turn on the
            // chosen ones.
            var viewModel = new MonMessageBoxViewModel
            {
                Caption               = caption,
                ButtonOkVisibility    = false,
                ButtonCancelVisibility = false,
                ButtonYesVisibility   = false,
                ButtonNoVisibility    = false
            };
            // Initialization with the shared MonFakeModel.Instance runs after the object
            // initializer and before any of the remaining properties below are assigned.
            viewModel.InitializeCore(MonFakeModel.Instance);
            switch (button)
            {
                case MonMessageBoxButton.OK:
                    viewModel.ButtonOkVisibility = true;
                    break;
                case MonMessageBoxButton.OKCancel:
                    viewModel.ButtonOkVisibility     = true;
                    viewModel.ButtonCancelVisibility = true;
                    break;
                case MonMessageBoxButton.YesNo:
                    viewModel.ButtonYesVisibility = true;
                    viewModel.ButtonNoVisibility  = true;
                    break;
                case MonMessageBoxButton.YesNoCancel:
                    viewModel.ButtonYesVisibility    = true;
                    viewModel.ButtonNoVisibility     = true;
                    viewModel.ButtonCancelVisibility = true;
                    break;
                // Any button value not listed above still shows a lone OK button, so at least one
                // standard button is visible.
                default:
                    viewModel.ButtonOkVisibility = true;
                    break;
            }

            // Clearing every status flag first leaves at most one true after the switch. StatusOk
            // is never turned on here. An icon not listed below, such as None, leaves all status
            // flags false.
            viewModel.StatusCriticalError = false;
            viewModel.StatusInformation   = false;
            viewModel.StatusOk            = false;
            viewModel.StatusWarning       = false;
            viewModel.StatusQuestion      = false;
            switch (icon)
            {
                case MonMessageBoxImage.Error:
                    viewModel.StatusCriticalError = true;
                    break;
                case MonMessageBoxImage.Asterisk:
                    viewModel.StatusInformation = true;
                    break;
                case MonMessageBoxImage.Exclamation:
                    viewModel.StatusWarning = true;
                    break;
                case MonMessageBoxImage.Question:
                    viewModel.StatusQuestion = true;
                    break;
            }

            // This replaces the "Some message" field default with the caller's text, which may be
            // null.
            viewModel.Message = text;

            viewModel.Button1Visibility   = button1Visibility;
            viewModel.Button1Content      = button1Content;
            // Wraps the callback in a ReactiveUI command. With no callback the command is null,
            // even when Button1Visibility is true.
            viewModel.Button1ClickCommand = button1Click != null ? ReactiveCommand.Create(button1Click) : null;

            // Every input area is hidden first, so at most one becomes visible. Mode None leaves
            // all three hidden.
            viewModel.SingleLineVisibility = false;
            viewModel.MultilineVisibility  = false;
            viewModel.PasswordBoxVisibility = false;
            switch (inputMode)
            {
                case MonMessageBoxInputMode.None:
                    break;
                case MonMessageBoxInputMode.SingleLine:
                    viewModel.SingleLineVisibility = true;
                    break;
                case MonMessageBoxInputMode.Multiline:
                    viewModel.MultilineVisibility = true;
                    break;
                case MonMessageBoxInputMode.Password:
                    viewModel.PasswordBoxVisibility = true;
                    break;
                default:
                    // An undefined mode throws here, after buttons and icon are already set, so
                    // the partly built view model is never returned.
                    throw new ArgumentOutOfRangeException(nameof(inputMode), inputMode, null);
            }

            // Input is assigned whatever the mode. With the empty default the "Some input" field
            // default is replaced by empty text. Password is not touched and stays string.Empty.
            viewModel.Input          = input;

            viewModel.MessageWrapping = wrapMessage ? TextWrapping.Wrap : TextWrapping.NoWrap;

            // A null argument falls back to the same English text the fields start with. An empty
            // string is not null and is kept as given.
            viewModel.YesButtonContent     = yesButtonContent     ?? "Yes";
            viewModel.NoButtonContent      = noButtonContent      ?? "No";
            viewModel.OKButtonContent      = okButtonContent      ?? "OK";
            viewModel.CancelButtonContent  = cancelButtonContent  ?? "Cancel";

            return viewModel;
        }

        /// <summary>
        /// Forwards the button and content arguments only. The input mode stays None and the
        /// message wraps, which are ShowExInternal's own defaults.
        /// </summary>
        public static MonMessageBoxViewModel ShowEx(string text, string caption, MonMessageBoxButton button, MonMessageBoxImage icon,
                                                   object yesButtonContent = null, object noButtonContent = null, object okButtonContent = null,
                                                   object cancelButtonContent = null, bool button1Visibility = false,
                                                   object button1Content = null, Action button1Click = null, bool passwordBoxVisibility = false)
        {
            return ShowExInternal(text, caption, button, icon, yesButtonContent, noButtonContent, okButtonContent, cancelButtonContent,
                                  button1Visibility, button1Content, button1Click);
        }

        /// <summary>
        /// With only text and caption given, the box shows an OK button and no icon. The named
        /// wrapMessage argument skips the extra-button and input parameters, leaving them at their
        /// defaults.
        /// </summary>
        public static MonMessageBoxViewModel Show(string text, string caption, MonMessageBoxButton button = MonMessageBoxButton.OK,
                                                 MonMessageBoxImage icon = MonMessageBoxImage.None, object yesButtonContent = null, object noButtonContent = null,
                                                 object okButtonContent = null, object cancelButtonContent = null, bool wrapMessage = true)
        {
            return ShowExInternal(text, caption, button, icon, yesButtonContent, noButtonContent, okButtonContent,
                                  cancelButtonContent, wrapMessage: wrapMessage);
        }

        /// <summary>
        /// Always shows OK and Cancel with the password box as the only input area. Input is set to
        /// the empty default, and Password keeps its initial empty value.
        /// </summary>
        public static MonMessageBoxViewModel InputPassword(string text, string caption, MonMessageBoxImage icon = MonMessageBoxImage.None)
        {
            return ShowExInternal(text, caption, MonMessageBoxButton.OKCancel, icon, null, null, null, null, false, false, null, MonMessageBoxInputMode.Password);
        }

        /// <summary>
        /// Always shows OK and Cancel. The caller's mode picks the input area, so None gives no
        /// input area and Password gives the password box. defaultText pre-fills Input.
        /// </summary>
        public static MonMessageBoxViewModel InputText(string text, string caption, MonMessageBoxImage icon, MonMessageBoxInputMode mode, string defaultText)
        {
            return ShowExInternal(text, caption, MonMessageBoxButton.OKCancel, icon, null, null, null, null, false, false, null, mode, defaultText);
        }

        /// <summary>
        /// Starts with the text passed to ShowExInternal, which is empty for every factory except
        /// InputText.
        /// </summary>
        public string Input
        {
            get => _input;
            set => this.RaiseAndSetIfChanged(ref _input, value);
        }

        /// <summary>
        /// None of the factories write this property, so it keeps string.Empty until the bound
        /// control changes it.
        /// </summary>
        public string Password
        {
            get => _password;
            set => this.RaiseAndSetIfChanged(ref _password, value);
        }

        public bool PasswordBoxVisibility
        {
            get => _passwordBoxVisibility;
            set => this.RaiseAndSetIfChanged(ref _passwordBoxVisibility, value);
        }

        public bool MultilineVisibility
        {
            get => _multilineVisibility;
            set => this.RaiseAndSetIfChanged(ref _multilineVisibility, value);
        }

        public bool SingleLineVisibility
        {
            get => _singleLineVisibility;
            set => this.RaiseAndSetIfChanged(ref _singleLineVisibility, value);
        }

        /// <summary>
        /// ShowExInternal sets this to Wrap or NoWrap from its wrapMessage argument.
        /// </summary>
        public TextWrapping MessageWrapping
        {
            get => _messageWrapping;
            set => this.RaiseAndSetIfChanged(ref _messageWrapping, value);
        }

        /// <summary>
        /// Each status flag selects one icon. After ShowExInternal at most one is true, and
        /// StatusOk stays false.
        /// </summary>
        public bool StatusCriticalError
        {
            get => _statusCriticalError;
            set => this.RaiseAndSetIfChanged(ref _statusCriticalError, value);
        }
        public bool StatusOk
        {
            get => _statusOk;
            set => this.RaiseAndSetIfChanged(ref _statusOk, value);
        }
        public bool StatusInformation
        {
            get => _statusInformation;
            set => this.RaiseAndSetIfChanged(ref _statusInformation, value);
        }
        public bool StatusWarning
        {
            get => _statusWarning;
            set => this.RaiseAndSetIfChanged(ref _statusWarning, value);
        }
        public bool StatusQuestion
        {
            get => _statusQuestion;
            set => this.RaiseAndSetIfChanged(ref _statusQuestion, value);
        }

        /// <summary>
        /// ShowExInternal decides these four button flags from the MonMessageBoxButton argument.
        /// Setting them afterwards can show any combination.
        /// </summary>
        public bool ButtonOkVisibility
        {
            get => _buttonOkVisibility;
            set => this.RaiseAndSetIfChanged(ref _buttonOkVisibility, value);
        }

        public bool ButtonCancelVisibility
        {
            get => _buttonCancelVisibility;
            set => this.RaiseAndSetIfChanged(ref _buttonCancelVisibility, value);
        }

        public bool ButtonYesVisibility
        {
            get => _buttonYesVisibility;
            set => this.RaiseAndSetIfChanged(ref _buttonYesVisibility, value);
        }

        public bool ButtonNoVisibility
        {
            get => _buttonNoVisibility;
            set => this.RaiseAndSetIfChanged(ref _buttonNoVisibility, value);
        }

        public bool Button1Visibility
        {
            get => _button1Visibility;
            set => this.RaiseAndSetIfChanged(ref _button1Visibility, value);
        }

        /// <summary>
        /// Typed as object, so button content can be any value, not only text. Null arguments to
        /// ShowExInternal become the default English text.
        /// </summary>
        public object OKButtonContent
        {
            get => _okButtonContent;
            set => this.RaiseAndSetIfChanged(ref _okButtonContent, value);
        }

        public object YesButtonContent
        {
            get => _yesButtonContent;
            set => this.RaiseAndSetIfChanged(ref _yesButtonContent, value);
        }

        public object NoButtonContent
        {
            get => _noButtonContent;
            set => this.RaiseAndSetIfChanged(ref _noButtonContent, value);
        }

        public object CancelButtonContent
        {
            get => _cancelButtonContent;
            set => this.RaiseAndSetIfChanged(ref _cancelButtonContent, value);
        }

        public object Button1Content
        {
            get => _button1Content;
            set => this.RaiseAndSetIfChanged(ref _button1Content, value);
        }

        /// <summary>
        /// Only code inside this class can assign the command; ShowExInternal sets it from the
        /// optional callback.
        /// </summary>
        public ICommand Button1ClickCommand
        {
            get => _button1ClickCommand;
            private set => this.RaiseAndSetIfChanged(ref _button1ClickCommand, value);
        }

        /// <summary>
        /// The only text property without a field default, so it is null until set. ShowExInternal
        /// sets it first, in the object initializer.
        /// </summary>
        public string Caption
        {
            get => _caption;
            set => this.RaiseAndSetIfChanged(ref _caption, value);
        }

        public string Message
        {
            get => _message;
            set => this.RaiseAndSetIfChanged(ref _message, value);
        }

        /// <summary>
        /// An auto-property with no change notification. Nothing in this class sets it, so it holds
        /// the enum's default value until other code assigns it.
        /// </summary>
        public MonMessageBoxResult Result { get; set; }
    }
}
