/*
 * Base for the activation wizard steps. Each step is a routable view model that exposes flags for
 * the Previous, Next, Cancel and Finish buttons, which only derived steps can set. SetScreen ties
 * a step to its wizard. The flags and both host references raise change notifications, so bound
 * controls update.
 */
using System;
using Briretec.Mos.Administrator.Mvvm.Common;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.ActivationWizard.ViewModel
{
    public abstract class MonActivationWizardStepViewModelBase : MonViewModelBase<MonFakeModel>, IRoutableViewModel
    {
        private bool _nextStepEnabled;
        private bool _previousStepEnabled;
        private bool _cancelEnabled;
        private bool _finishEnabled;
        private IScreen _hostScreen;
        private MonActivationWizardViewModel _wizard;

        /// <summary>
        /// Five characters taken from a new GUID give each instance its own segment, which stays
        /// fixed for its lifetime.
        /// </summary>
        public string UrlPathSegment { get; } = Guid.NewGuid().ToString().Substring(0, 5);

        protected MonActivationWizardStepViewModelBase()
        {
            FinishEnabled = false;
        }

        /// <summary>
        /// Null is rejected before anything is assigned, so Wizard and HostScreen are set together
        /// or not at all. The wizard view model serves as both.
        /// </summary>
        public void SetScreen(MonActivationWizardViewModel screen)
        {
            Wizard = screen ?? throw new ArgumentNullException(nameof(screen));
            HostScreen = screen;
        }

        public IScreen HostScreen
        {
            get => _hostScreen;
            private set => this.RaiseAndSetIfChanged(ref _hostScreen, value);
        }
        
        public MonActivationWizardViewModel Wizard
        {
            get => _wizard;
            protected set => this.RaiseAndSetIfChanged(ref _wizard, value);
        }

        public bool PreviousStepEnabled
        {
            get => _previousStepEnabled;
            protected set => this.RaiseAndSetIfChanged(ref _previousStepEnabled, value);
        }

        public bool NextStepEnabled
        {
            get => _nextStepEnabled;
            protected set => this.RaiseAndSetIfChanged(ref _nextStepEnabled, value);
        }

        public bool CancelEnabled
        {
            get => _cancelEnabled;
            protected set => this.RaiseAndSetIfChanged(ref _cancelEnabled, value);
        }

        public bool FinishEnabled
        {
            get => _finishEnabled;
            protected set => this.RaiseAndSetIfChanged(ref _finishEnabled, value);
        }
    }
}
