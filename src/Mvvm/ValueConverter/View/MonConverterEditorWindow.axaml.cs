/*
 * Window for editing a value converter, typed to MonConverterEditorViewModel; its two click
 * handlers close it with a MonEditorDialogResult, which an awaiting ShowDialog call returns.
 */
using Avalonia.ReactiveUI;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel;
using Avalonia.Markup.Xaml;
using Avalonia.Controls;

namespace Briretec.Mos.Administrator.Mvvm.ValueConverter.View
{
    public partial class MonConverterEditorWindow : ReactiveWindow<MonConverterEditorViewModel>
    {
        public MonConverterEditorWindow()
        {
            // Loads the window's markup, so its controls exist only after this call.
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void BtnOkClick(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            Close(MonEditorDialogResult.Ok);
        }

        private void BtnCancelClick(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            // Cancel is returned as a result rather than closing without one.
            Close(MonEditorDialogResult.Cancel);
        }
    }
}
