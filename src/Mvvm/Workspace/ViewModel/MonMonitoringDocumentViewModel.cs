/*
 * Adds start-stop monitoring to tree documents: one command toggles a background loop that
 * repeatedly runs a subclass-supplied monitoring cycle against the workspace's client until it is
 * cancelled. The command is created during initialization and is enabled only while the tree's
 * current item is editable. The running task and its cancellation source are held in fields that
 * MonitoringHandler creates on start and clears on stop.
 */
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

            MonitoringCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                await MonitoringHandler();
            }, MonitoringCanExecute());
        }

        private ICommand _monitoringCommand;
        public ICommand MonitoringCommand
        {
            get => _monitoringCommand;
            private set => this.RaiseAndSetIfChanged(ref _monitoringCommand, value);
        }

        public override bool SupportsMonitoring => true;

        protected async Task DoMonitoring(CancellationToken token)
        {
            // KnownBound must be the workspace view model, as set through SetBound, and any other
            // bound type fails this cast.
            var workspace = (MonWorkspaceViewModel)KnownBound;
            var client = workspace.Model;
            var connectionData = client.ConnectionData;
            var statusBarVm = workspace.StatusBar;
            
            // The token is checked only between cycles, and the loop adds no pause of its own. The
            // pace between cycles therefore comes entirely from DoMonitoringCycle, and cancelling
            // during a cycle depends on the cycle observing the token.
            while (!token.IsCancellationRequested)
            {
                await DoMonitoringCycle(client, connectionData, token);
            }   
        }

        private bool _isMonitoring;
        public override bool IsMonitoring
        {
            get => _isMonitoring;
            set => this.RaiseAndSetIfChanged(ref _isMonitoring, value);
        }

        private async Task MonitoringHandler()
        {
            // The same command toggles monitoring: it starts when nothing is running and stops a
            // running task. IsMonitoring follows the state.
            if (_monitoringTask != null && !_monitoringTask.IsCompleted)
            {
                IsMonitoring = false;
                _monitoringToken.Cancel();
                // Waits for the loop to finish before disposing the token source, so the running
                // cycle never sees a disposed source. A cycle that throws on cancellation is absorbed
                // here and the cleanup still runs.
                try
                {
                    await _monitoringTask;
                }
                catch (OperationCanceledException)
                {
                }
                finally
                {
                    _monitoringTask = null;
                    _monitoringToken.SilentDispose();
                    _monitoringToken = null;
                }
            }
            else
            {
                // Also reached when a previous task has already completed; a new loop then starts
                // with a new token source.
                IsMonitoring = true;
                _monitoringToken = new CancellationTokenSource();
                // Task.Run moves the loop onto the thread pool. Passing the token also cancels the
                // start if a stop comes first, and that surfaces as the OperationCanceledException
                // caught above.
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
