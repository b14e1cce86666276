/*
 * Introduction step of the wizard, which allows Next right from the start.
 */
namespace Briretec.Mos.Administrator.Mvvm.ActivationWizard.ViewModel
{
    public class MonIntroStepViewModel : MonActivationWizardStepViewModelBase
    {
        public MonIntroStepViewModel()
        {
            this.NextStepEnabled = true;
        }
    }
}
