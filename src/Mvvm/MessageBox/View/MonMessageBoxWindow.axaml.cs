using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;

namespace Briretec.Mos.Administrator.Mvvm.MessageBox.View
{
    /// <summary>
    /// Класс, реализующий окно "Сообщение".
    /// </summary>
    public partial class MonMessageBoxWindow : Window
    {
        /// <summary>
        /// Наименование кнопки "Да" по умолчанию.
        /// </summary>
        public const string DEFAULT_YES_BUTTON_CONTENT = "Yes";

        /// <summary>
        /// Наименование кнопки "Нет" по умолчанию.
        /// </summary>
        public const string DEFAULT_NO_BUTTON_CONTENT = "No";

        /// <summary>
        /// Наименование кнопки "ОК" по умолчанию.
        /// </summary>
        public const string DEFAULT_OK_BUTTON_CONTENT = "OK";

        /// <summary>
        /// Наименование кнопки "Отмена" по умолчанию.
        /// </summary>
        public const string DEFAULT_CANCEL_BUTTON_CONTENT = "Cancel";

        /// <summary>
        /// Имя элемента управления ввода пароля.
        /// </summary>
        public const string TBX_PASSWORD_NAME = "TbxPassword";

        /// <summary>
        /// Имя элемента управления ввода однострочного текста.
        /// </summary>
        public const string TBX_SINGLE_NAME = "TbxSingle";

        /// <summary>
        /// Имя элемента управления ввода мультистроки.
        /// </summary>
        public const string TBX_MULTILINE_NAME = "TbxMultiline";

        /// <summary>
        /// Конструктор.
        /// </summary>
        public MonMessageBoxWindow()
        {
            // Loading the markup must happen here, because the named text boxes and buttons exist
            // only after it.
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        // выработан результат
        private void DlgButtonClick(object sender, RoutedEventArgs e)
        {
            // Each dialog button carries its result in Tag; a button whose Tag is not a
            // MonMessageBoxResult makes this cast throw.
            var res = (MonMessageBoxResult)((Button)sender).Tag;
            // The pressed button's result becomes the window's close result, which is what the
            // caller awaiting the dialog receives.
            Close(res);
        }
    }
}
