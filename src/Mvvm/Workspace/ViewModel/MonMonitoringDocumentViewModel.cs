using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Briretec.Common.Utils;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Client;
using Briretec.Mos.Core.ObjectModel;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;

namespace Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel
{
    public abstract class MonMonitoringDocumentViewModel<TTreeViewModel, TModel> : MonContextTreeDocumentViewModel<TTreeViewModel, TModel>
        where TTreeViewModel : IMonTreeViewModelBase, IMonKnownViewModel<TModel>
        where TModel : IMonTrackingObject, IMonSummaryTrackingObject
    {
        private Task _monitoringTask;
        private CancellationTokenSource _monitoringToken;

        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);

            // Can execute only while an editable tree item is selected.
            MonitoringCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                await MonitoringHandler();
            }, MonitoringCanExecute());
        }

        [Reactive]
        public ICommand MonitoringCommand { get; private set; }

        public override bool SupportsMonitoring => true;

        protected async Task DoMonitoring(CancellationToken token)
        {
            var client = new MonAdminClient(AdminContext.Current);
            var connectionData = AdminContext.Current.Client.ConnectionData;
            var statusBarVm = Locator.Current.Resolve<MonStatusBarViewModel>();
            
            // Cycles repeat back to back with no delay here; any pacing must come from
            // DoMonitoringCycle.
            while (!token.IsCancellationRequested)
            {
                await DoMonitoringCycle(client, connectionData, token);
            }   
        }

        [Reactive]
        public override bool IsMonitoring { get; set; }

        private async Task MonitoringHandler()
        {
            // The same command toggles monitoring: it starts when nothing is running and stops a
            // running task. IsMonitoring is not updated here.
            if (_monitoringTask != null && !_monitoringTask.IsCompleted)
            {
                _monitoringToken.Cancel();
                // Waits for the loop to finish before disposing the token source, so the running
                // cycle never sees a disposed source. A cycle that throws on cancellation rethrows
                // here and skips the cleanup.
                await _monitoringTask;

                _monitoringTask = null;
                _monitoringToken.SilentDispose();
                _monitoringToken = null;
            }
            else
            {
                _monitoringToken = new CancellationTokenSource();
                // Passing the token to Task.Run as well means the task never starts if it is
                // cancelled before it is scheduled.
                _monitoringTask = Task.Run(() =>DoMonitoring(_monitoringToken.Token), _monitoringToken.Token);
            }
        }

        protected abstract Task DoMonitoringCycle(MonAdminClient client, MonConnectionData connectionData,
            CancellationToken cancellationToken);

        private IObservable<bool> MonitoringCanExecute()
        {
            return GenerateTreeItemObservable().Select(x => x != null);
        }
    }
}
