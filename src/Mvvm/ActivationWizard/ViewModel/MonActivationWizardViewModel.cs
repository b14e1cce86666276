/*
 * Drives a four-step activation wizard through one ReactiveUI RoutingState, which serves as the
 * IScreen for every step. InitializeCore registers a view for each step type and subscribes to the
 * router so that each shown page becomes CurrentViewModel and passes through AfterPageChanged. It
 * then creates the steps, navigates to the introduction step, and only after that builds GoNext
 * and GoBack. Both commands pick their target from the type of the last entry on the navigation
 * stack, and the current step's flags decide when they are enabled.
 */
using Briretec.Mos.Administrator.Mvvm.ActivationWizard.View;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using ReactiveUI;
using Splat;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

namespace Briretec.Mos.Administrator.Mvvm.ActivationWizard.ViewModel
{
    public class MonActivationWizardViewModel : MonViewModelBase<MonFakeModel>, IScreen
    {
        private MonActivationWizardStepViewModelBase _currentViewModel;
        private MonIntroStepViewModel _introductionStep;
        private MonActivationFormStepViewModel _activationFormStep;
        private MonDeviceIdStepViewModel _deviceIdStep;
        private MonWizardStepRunActivationViewModel _activateProductStep;
        private ReactiveCommand<Unit, IRoutableViewModel> _goNext;
        private ReactiveCommand<Unit, IRoutableViewModel> _goBack;

        protected override void InitializeCore(MonFakeModel model)
        {
            base.InitializeCore(model);

            // Each step type is mapped to a view factory in the Splat locator, so a fresh view can
            // be resolved whenever the router shows that step.
            Locator.CurrentMutable.Register(() => new MonIntroStepView(), typeof(IViewFor<MonIntroStepViewModel>));
            Locator.CurrentMutable.Register(() => new MonActivationFormStepView(), typeof(IViewFor<MonActivationFormStepViewModel>));
            Locator.CurrentMutable.Register(() => new MonDeviceIdStepView(), typeof(IViewFor<MonDeviceIdStepViewModel>));
            Locator.CurrentMutable.Register(() => new MonWizardStepRunActivationView(), typeof(IViewFor<MonWizardStepRunActivationViewModel>));

            // Every emitted page is cast to the wizard step base type, so a routable view model
            // not derived from it would throw here. Switch keeps only the AfterPageChanged run for
            // the latest page and ignores the result of an earlier run still pending.
            this.Router.CurrentViewModel.Select(x =>
            {
                CurrentViewModel = (MonActivationWizardStepViewModelBase)x;
                return Observable.FromAsync(async () => await AfterPageChanged(x, MonAdminUtils.FakeCancellation));
            }).ObserveOn(RxApp.MainThreadScheduler)
                .Switch()
                .Subscribe();

            // Each step is handed this wizard through SetScreen before any navigation happens.
            IntroductionStep = new MonIntroStepViewModel();
            IntroductionStep.SetScreen(this);
            ActivationFormStep = new MonActivationFormStepViewModel();
            ActivationFormStep.SetScreen(this);
            DeviceIdStep = new MonDeviceIdStepViewModel();
            DeviceIdStep.SetScreen(this);
            ActivateProductStep = new MonWizardStepRunActivationViewModel();
            ActivateProductStep.SetScreen(this);

            // This navigation puts the introduction step on the stack, which both handlers need to
            // be non-empty. CurrentViewModel is also set directly, so the command predicates below
            // have a value on their first read.
            this.Router.Navigate.Execute(IntroductionStep).Subscribe();
            CurrentViewModel = IntroductionStep;
            // WhenAnyValue follows the whole CurrentViewModel.NextStepEnabled chain, so the
            // enabled state updates both when the step changes and when the same step flips its
            // flag.
            GoNext = ReactiveCommand.CreateFromObservable(GoNextHandler, this.WhenAnyValue(x => x.CurrentViewModel.NextStepEnabled).ObserveOn(RxApp.MainThreadScheduler));
            GoBack = ReactiveCommand.CreateFromObservable(GoBackHandler, this.WhenAnyValue(x => x.CurrentViewModel.PreviousStepEnabled).ObserveOn(RxApp.MainThreadScheduler));
        }

        public MonIntroStepViewModel IntroductionStep
        {
            get => _introductionStep;
            private set => this.RaiseAndSetIfChanged(ref _introductionStep, value);
        }

        public MonActivationFormStepViewModel ActivationFormStep
        {
            get => _activationFormStep;
            private set => this.RaiseAndSetIfChanged(ref _activationFormStep, value);
        }

        public MonDeviceIdStepViewModel DeviceIdStep
        {
            get => _deviceIdStep;
            private set => this.RaiseAndSetIfChanged(ref _deviceIdStep, value);
        }

        public MonWizardStepRunActivationViewModel ActivateProductStep
        {
            get => _activateProductStep;
            private set => this.RaiseAndSetIfChanged(ref _activateProductStep, value);
        }

        public MonActivationWizardStepViewModelBase CurrentViewModel
        {
            get => _currentViewModel;
            set => this.RaiseAndSetIfChanged(ref _currentViewModel, value);
        }

        /// <summary>
        /// Only when the activation step becomes current does this await
        /// StartEmailVerificationAsync, with MonAdminUtils.FakeCancellation as the token. Any other
        /// page is returned at once, unchanged.
        /// </summary>
        private async System.Threading.Tasks.Task<IRoutableViewModel> AfterPageChanged(IRoutableViewModel nextPage, System.Threading.CancellationToken cancellationToken)
        {
            if (nextPage == this.ActivateProductStep && this.ActivateProductStep != null)
            {
                await this.ActivateProductStep.StartEmailVerificationAsync(cancellationToken);
            }
            
            return nextPage;
        }

        public ReactiveCommand<Unit, IRoutableViewModel> GoNext { get => _goNext; private set => this.RaiseAndSetIfChanged(ref _goNext, value); }

        /// <summary>
        /// Forward mapping: introduction goes to the form, the form to device id, and device id to
        /// activation. Any other top entry, including the activation step, goes to introduction. An
        /// empty stack returns a never-ending observable, which leaves the command executing.
        /// </summary>
        private IObservable<IRoutableViewModel> GoNextHandler()
        {
            if (this.Router.NavigationStack.Any())
            {
                var current = this.Router.NavigationStack.Last();

                if (current is MonIntroStepViewModel)
                {
                    return this.Router.Navigate.Execute(this.ActivationFormStep);
                }
                else if (current is MonActivationFormStepViewModel)
                {
                    return this.Router.Navigate.Execute(this.DeviceIdStep);
                }
                else if (current is MonDeviceIdStepViewModel)
                {
                    return this.Router.Navigate.Execute(this.ActivateProductStep);
                }
                else
                {
                    return this.Router.Navigate.Execute(this.IntroductionStep);
                }
            }
            else
            {
                return Observable.Never<IRoutableViewModel>();
            }
        }

        public ReactiveCommand<Unit, IRoutableViewModel> GoBack { get => _goBack; private set => this.RaiseAndSetIfChanged(ref _goBack, value); }

        /// <summary>
        /// Reverse mapping: activation goes to device id, device id to the form, and anything else
        /// to introduction. Navigate pushes rather than pops, so every Back also grows the stack.
        /// </summary>
        private IObservable<IRoutableViewModel> GoBackHandler()
        {
            if (this.Router.NavigationStack.Any())
            {
                var current = this.Router.NavigationStack?.Last();

                if (current is MonActivationFormStepViewModel)
                {
                    return this.Router.Navigate.Execute(this.IntroductionStep);
                }
                else if (current is MonDeviceIdStepViewModel)
                {
                    return this.Router.Navigate.Execute(this.ActivationFormStep);
                }
                else if (current is MonWizardStepRunActivationViewModel)
                {
                    return this.Router.Navigate.Execute(this.DeviceIdStep);
                }
                else
                {
                    return this.Router.Navigate.Execute(this.IntroductionStep);
                }
            }
            else
            {
                return Observable.Never<IRoutableViewModel>();
            }
        }

        /// <summary>
        /// The last entry of this router's NavigationStack is what both handlers treat as the
        /// current step.
        /// </summary>
        public RoutingState Router { get; } = new RoutingState();
    }
}
