/*
 * Code-behind for an Avalonia window bound to the activation wizard view model. The constructor
 * loads its markup, and a click handler closes the window.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.ActivationWizard.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.ActivationWizard.View
{
    public partial class MonActivationWizardWindow : ReactiveWindow<MonActivationWizardViewModel>
    {
        public MonActivationWizardWindow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Closes the window without looking at the sender or the event data.
        /// </summary>
        private void BtnFinishClick(object? sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
