/*
 * Code-behind for the intro wizard step. Like the device-id step, it registers an activation
 * callback and then loads its markup.
 */
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.ActivationWizard.ViewModel;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.ActivationWizard.View
{
    public partial class MonIntroStepView : ReactiveUserControl<MonIntroStepViewModel>
    {
        public MonIntroStepView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.WhenActivated(disposables =>
            {
            });

            AvaloniaXamlLoader.Load(this);
        }
    }
}
