/*
 * Code-behind for the run-activation wizard step. Unlike the intro and device-id steps, it only
 * loads its markup and registers no activation callback.
 */
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.ActivationWizard.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.ActivationWizard.View
{
    public partial class MonWizardStepRunActivationView : ReactiveUserControl<MonWizardStepRunActivationViewModel>
    {
        public MonWizardStepRunActivationView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
