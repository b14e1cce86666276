/*
 * Code-behind for the device-id wizard step, a reactive user control typed to its step view model.
 * Construction registers an activation callback and then loads the markup.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.ActivationWizard.ViewModel;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.ActivationWizard.View
{
    public partial class MonDeviceIdStepView : ReactiveUserControl<MonDeviceIdStepViewModel>
    {
        public MonDeviceIdStepView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The activation callback is registered before the markup is loaded.
        /// </summary>
        private void InitializeComponent()
        {
            this.WhenActivated(disposables =>
            {
            });

            AvaloniaXamlLoader.Load(this);
        }
    }
}
