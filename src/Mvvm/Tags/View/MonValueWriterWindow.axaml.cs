using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;

#pragma warning disable CS1591

namespace Briretec.Mos.Administrator.Mvvm.Tags.View
{
    /// <summary>
    /// Dialog for writing a new value.
    /// </summary>
    public partial class MonValueWriterWindow : Window
    {
        /// <summary>
        /// Creates a new Value Writer dialog.
        /// </summary>
        public MonValueWriterWindow()
        {
            // The layout binds Text, WriteValueCommand, ActualValue, ActualStatus and IsBusy
            // against the DataContext, which this constructor never sets, so the caller must
            // assign it. Writing runs only through WriteValueCommand (button or Enter), while
            // Close returns Cancel.
            InitializeComponent();
        }

        /// <summary>
        /// Loads the window layout.
        /// </summary>
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// User has clicked the close button.  Close the dialog without writing.
        /// </summary>
        /// <param name="sender">Source of this event.</param>
        /// <param name="e">Event arguements passed.</param>
        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            //  User canceled the dialog.
            this.Close(Common.MonEditorDialogResult.Cancel);
        }

    }
}
#pragma warning restore CS1591
