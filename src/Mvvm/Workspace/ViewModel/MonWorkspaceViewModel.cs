/*
 * Drives the main administration window for one connected server client. It builds the module
 * list, creates one document view model per module when that module is first opened, and exposes
 * commands for sync, config upload and download, connection editing, tools and help.
 * InitializeCore wires these in order: module items and the general document, the undo engine, Rx
 * subscriptions to the client's before-execute, after-execute, data-loaded and progress events,
 * then the commands, status bar, title and the menu tree that binds them. A shared busy counter
 * goes up before each client command and down after it; it backs IsBusy, and every can-execute
 * observable here disables its command while the counter is above zero. Dispose detaches from the
 * client events, disposes the child view models and disconnects the client.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;
using Briretec.Common.Infrastructure.Errors;
using Briretec.Common.Utils;
using Briretec.Mos.Administrator.Mvvm.About.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ActivationWizard.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Briretec.Mos.Administrator.Mvvm.Connection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Devices.ViewModel;
using Briretec.Mos.Administrator.Mvvm.General.Model;
using Briretec.Mos.Administrator.Mvvm.General.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Menu.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpcUa.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpcUaImport.Model;
using Briretec.Mos.Administrator.Mvvm.OpcUaImport.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpenSaveDialog;
using Briretec.Mos.Administrator.Mvvm.Roles.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Stores.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Tags.ViewModel;
using Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel;
using Briretec.Mos.Administrator.Mvvm.UndoEngine.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Users.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.View;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Client;
using Briretec.Mos.Core;
using Briretec.Mos.Core.Certificates;
using Briretec.Mos.Core.Errors;
using Briretec.Mos.Core.Interaction;
using Briretec.Mos.Core.ObjectModel;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel
{
    /// <summary>
    /// Hosts the workspace for a MonAdminClient model and is bound to the connection manager view
    /// model. EditConnectionHandler edits that manager's selected connection, so SetBound must be
    /// called before the command runs.
    /// </summary>
    public class MonWorkspaceViewModel : MonViewModelBase<MonAdminClient>, IMonKnownBoundViewModel<MonConnectionManagerViewModel>

    {
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region Constructors
        public static readonly MonModuleType[] ModuleTypes = 
            {
                MonModuleType.ServerManager,
                MonModuleType.Devices,
                MonModuleType.Tags,
                MonModuleType.Stores,
                MonModuleType.TimeSeries,
                MonModuleType.OpcUa,
                MonModuleType.Scripts,
                MonModuleType.Users,
                MonModuleType.Roles
            };

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region Clean-up

        public override void Dispose()
        {
            // The base dispose runs first. The four event subscriptions are then released, so
            // client events no longer reach the handlers while the children are being disposed.
            base.Dispose();
            _beforeExecuteDisposable?.Dispose();
            _afterExecuteDisposable?.Dispose();
            _dataLoadedDisposable?.Dispose();
            _progressInformDisposable?.Dispose();
            // Child collections, the undo engine, the status bar and the menu are disposed with
            // null checks. Dispose can therefore run on an instance whose InitializeCore never
            // assigned them.
            Modules?.Dispose();
            Documents?.Dispose();
            UndoEngine?.Dispose();
            StatusBar?.Dispose();
            MenuItems?.Dispose();
            // The client is disconnected last, after every handler that reacts to its events has
            // been unsubscribed.
            Model?.Disconnect();
        }

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region Events

        private void OnProgressReported(EventPattern<MonProgressReportArgs> args)
        {
            // A completed report clears the detail text by setting it to null. Otherwise the
            // report's message replaces any earlier one, so only the latest progress step is
            // shown.
            DetailBusyMessage = args.EventArgs.IsCompleted ? null : args.EventArgs.Message;
        }

        /// <summary>
        /// This subscription has no ObserveOn, so the handler runs on whatever thread raises
        /// DataLoaded. All UI work is therefore posted to the Avalonia dispatcher.
        /// </summary>
        private void DataLoadedHandler(EventPattern<MonClientDataLoadedEventArgs> obj)
        {
            // The busy count goes up here and comes down only in the finally block of the posted
            // work. The indicator stays on until both refreshes and the message box have finished.
            IncreaseBusySignal();
            // The event log is cleared before the documents are notified and before it is
            // refreshed from the server below.
            MonEventLogModel.Default.Reset();
            foreach (var viewModel in this.Documents)
            {
                // Only documents that implement the tracking-object context interface receive the
                // load notification; any other document is skipped.
                if (viewModel is IMonContextDocumentViewModel<IMonTrackingObject> contextDoc)
                {
                    // Each notification is queued separately and not awaited, so the document
                    // handlers run later on the UI thread in queue order.
                    Dispatcher.UIThread.InvokeAsync(() => contextDoc.DataLoadHandler(obj.EventArgs));
                }
            }

            // This block is posted after the per-document notifications, so it is queued behind
            // them on the UI thread.
            Dispatcher.UIThread.InvokeAsync(async () =>
            {
                try
                {
                    // The event log refresh is awaited before the license refresh starts, so the
                    // two never run against the client at the same time.
                    await MonEventLogModel.Default.RefreshAsync(this.Model, MonAdminUtils.FakeCancellation, true);
                    await MonLicenseManagerModel.Default.RefreshAsync(this.Model, MonAdminUtils.FakeCancellation);

                    var msgBox = MonMessageBoxViewModel.Show(Resources.Text_MonWorkspaceViewModel_The_changes_could_not_be_synchronized_with_the_server_because,
                                                             MonBrandingUtils.FULL_APPLICATION_NAME,
                                                             MonMessageBoxButton.OK,
                                                             MonMessageBoxImage.Asterisk);
                    // Awaiting the interaction keeps the busy indicator on until the user closes
                    // the message box.
                    await MonInteractions.ShowMessageBox.Handle(msgBox);
                }
                catch
                {
                }
                finally
                {
                    // The empty catch discards any exception from the refreshes or the dialog, and
                    // this decrement still runs. The counter stays balanced with the increase at
                    // the top of the handler.
                    DecreaseBusySignal();
                }
            });
        }

        /// <summary>
        /// Runs on the main scheduler before each client command. It picks status and busy texts by
        /// command name and raises the busy count, which AfterExecuteCommandHandler lowers again.
        /// </summary>
        private void BeforeExecuteCommandHandler(EventPattern<MonClientBeforeExecuteCommandEventArgs> args)
        {
            // When HideBusyIndicator is set, nothing is shown and the count is not raised. The
            // after handler checks the same flag, so the flag must not change while a command
            // runs, or raises and lowerings will no longer pair up.
            if (HideBusyIndicator) return;

            var eventArgs = args.EventArgs;

            if (eventArgs.CommandName == "Connect")
            {
                // The endpoint text is host:port. For example, host srv and port 9000 give
                // "srv:9000", which is inserted into the connecting busy message.
                var name = $"{this.Model.Host}:{this.Model.Port}";
                StatusBar.ShowStatusMessage(Resources.Text_StatusMessage_Connecting);
                BusyMessage = string.Format(Resources.Text_BusyMessage_Connecting, name);
            }
            else if (eventArgs.CommandName == "Disconnect")
            {
                StatusBar.ShowStatusMessage(Resources.Text_StatusMessage_Disconnecting);
                BusyMessage = Resources.Text_BusyMessage_Disconnecting;
            }
            else if (eventArgs.CommandName == "CommitChanges" || eventArgs.CommandName == "Synchronize")
            {
                // CommitChanges and Synchronize share the same sync status and busy texts.
                StatusBar.ShowStatusMessage(Resources.Text_StatusMessage_Syncing);
                BusyMessage = Resources.Text_BusyMessage_Sync;
            }
            else
            {
                // Any other command name gets only a generic busy message and leaves the status
                // bar text unchanged.
                BusyMessage = Resources.Text_BusyMessage_PleaseWait;
            }

            // The count is raised for every command that passes the flag check, including those in
            // the final else branch.
            IncreaseBusySignal();
        }

        /// <summary>
        /// Started for each after-execute event by the Rx pipeline in InitializeCore. It reports
        /// the outcome in the status bar, then either shows the error or recovers from a data
        /// structure mismatch, and finally lowers the busy count.
        /// </summary>
        private async Task AfterExecuteCommandHandler(EventPattern<MonClientAfterExecuteCommandEventArgs> args)
        {
            // The handler waits SHORT_IDLE_TIME before updating anything. IsBusy and the busy
            // message therefore remain for at least that long after a command ends.
            await MonClock.WaitAsync(SHORT_IDLE_TIME);

            var eventArgs = args.EventArgs;
            // Error is dereferenced only when Success is false.
            var status = eventArgs.Success ? 
                         Resources.Text_MonConnectionViewModel_StatusMessage_Ready : 
                         String.Format(Resources.Text_MonConnectionViewModel_StatusMessage_Error, 
                                       eventArgs.Error.Message);

            StatusBar.ShowStatusMessage(status);

            // Failed Disconnect commands and certificate validation errors get no dialog here;
            // only the status bar text above reports them.
            if (!eventArgs.Success && eventArgs.CommandName != "Disconnect" && !(eventArgs.Error is MonCertificateValidationException))
            {
                // A data structure mismatch is handled by reconnecting rather than by an error
                // box. The status bar explains it, and after MIDDLE_IDLE_TIME the client is
                // disconnected and connected again.
                if (eventArgs.Error is MonMajorErrorException mEx && mEx.ErrorType == MonMajorErrorType.DataStructureMismatch)
                {
                    StatusBar.ShowStatusMessage(Resources.Text_MonWorkspaceViewModel_Synchronization_failed_because);
                    await MonClock.WaitAsync(MIDDLE_IDLE_TIME);

                    // A failed reconnect is reported through the after-execute event of that command.
                    try
                    {
                        // The empty catch discards any exception escaping the disconnect or
                        // reconnect, so the busy count below is still lowered.
                        this.Model.Disconnect();
                        await MonClock.WaitAsync(SHORT_IDLE_TIME);
                        await this.Model.ConnectAsync(MonAdminUtils.FakeCancellation);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // Any other failure shows the error message in a modal box. The busy count is
                    // lowered only after the user closes it.
                    var msgBox = MonMessageBoxViewModel.Show(eventArgs.Error.Message,
                                                             MonBrandingUtils.FULL_APPLICATION_NAME,
                                                             MonMessageBoxButton.OK,
                                                             MonMessageBoxImage.Error);

                    await MonInteractions.ShowMessageBox.Handle(msgBox);
                }
            }

            // Mirrors the flag check in BeforeExecuteCommandHandler, so each raise of the counter
            // is matched by one lowering.
            if (!HideBusyIndicator) DecreaseBusySignal();
        }

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region Interface Implementations

        public void IncreaseBusySignal()
        {
            // Interlocked keeps the counter consistent when DataLoadedHandler raises it from the
            // event's thread while other paths change it on the UI thread. The property change
            // re-evaluates IsBusy and every can-execute observable built on it.
            _busySignal = Interlocked.Increment(ref _busySignal);
            this.RaisePropertyChanged(nameof(IsBusy));
        }

        /// <summary>
        /// Each call must match one earlier increase, because IsBusy only tests for a value above
        /// zero. For example, one extra decrease from 0 gives -1, and the next increase brings it
        /// back to 0, so IsBusy stays false while that command runs.
        /// </summary>
        public void DecreaseBusySignal()
        {
            _busySignal = Interlocked.Decrement(ref _busySignal);
            this.RaisePropertyChanged(nameof(IsBusy));
        }

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region Specific Properties

        public MonOrderedObservableCollection<MonModuleItemViewModel> Modules
        {
            // After InitializeCore this holds one module item per ModuleTypes entry, in the same
            // order.
            get => _modules;
            private set => this.RaiseAndSetIfChanged(ref _modules, value);
        }

        public MonOrderedObservableCollection<IMonDocumentViewModel<object>> Documents
        {
            // Starts with the general document only. ShowDocumentHandler inserts the others when
            // their module is first opened, at most one per module type.
            get => _documents;
            private set => this.RaiseAndSetIfChanged(ref _documents, value);
        }

        public IMonDocumentViewModel<object> SelectedDocument
        {
            // ShowDocumentHandler assigns this after updating the module selection.
            get => _selectedDocument;
            set => this.RaiseAndSetIfChanged(ref _selectedDocument, value);
        }

        /// <summary>
        /// True while at least one increase is outstanding. For example, two overlapping commands
        /// give a count of 2, and the indicator stays on until both have finished.
        /// </summary>
        public bool IsBusy => Interlocked.Read(ref _busySignal) > 0;

        public string BusyMessage
        {
            get => _busyMessage;
            // Written by BeforeExecuteCommandHandler for each command and never cleared, so the
            // last text stays set while IsBusy is false.
            private set => this.RaiseAndSetIfChanged(ref _busyMessage, value);
        }

        public string DetailBusyMessage
        {
            get => _detailBusyMessage;
            // Null while no progress step is running, as set by OnProgressReported.
            private set => this.RaiseAndSetIfChanged(ref _detailBusyMessage, value);
        }

        public bool HideBusyIndicator
        {
            // When true, client commands neither change the busy count nor set busy texts in
            // BeforeExecuteCommandHandler.
            get => _hideBusyIndicator;
            set => this.RaiseAndSetIfChanged(ref _hideBusyIndicator, value);
        }

        public MonUndoEngineViewModel UndoEngine
        {
            // Created in InitializeCore on the client's change tracker. Its undo and redo commands
            // appear in the Edit menu.
            get => _undoEngine;
            private set => this.RaiseAndSetIfChanged(ref _undoEngine, value);
        }

        public MonStatusBarViewModel StatusBar
        {
            // Shows the per-command status texts. It is initialized with MonFakeModel.Instance
            // rather than with the client.
            get => _statusBar;
            private set => this.RaiseAndSetIfChanged(ref _statusBar, value);
        }

        public string Title
        {
            // Built once in InitializeCore from the application name, connection name and
            // host:port. EditConnectionHandler does not rebuild it.
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public string UndoButtonHint
        {
            // Set once in InitializeCore to a platform-specific shortcut hint.
            get => _undoButtonHint;
            set => this.RaiseAndSetIfChanged(ref _undoButtonHint, value);
        }

        public string RedoButtonHint
        {
            get => _redoButtonHint;
            set => this.RaiseAndSetIfChanged(ref _redoButtonHint, value);
        }

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region Initialization

        protected override void InitializeCore(MonAdminClient model)
        {
            // Base initialization comes before everything below that reads this.Model.
            base.InitializeCore(model);

            // On macOS the hints name the Command key, elsewhere the Control key. The same check
            // later hides the window menu on macOS.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                UndoButtonHint = "Undo (Command + Z)";
                RedoButtonHint = "Redo (Command + Y)";
            }
            else
            {
                UndoButtonHint = "Undo (Control + Z)";
                RedoButtonHint = "Redo (Control + Y)";
            }

            // The selector ignores its argument and only makes one item per entry. Each item gets
            // its module type in the loop below, matched by index.
            var modulesArr = ModuleTypes.Select(x => new MonModuleItemViewModel(this)).ToArray();
            Modules = new MonOrderedObservableCollection<MonModuleItemViewModel>(modulesArr);
            for (var i = 0; i < ModuleTypes.Length; i++)
            {
                Modules[i].Initialize(ModuleTypes[i]);
                // Only the first entry, ServerManager, starts selected. This matches the general
                // document, which becomes SelectedDocument below.
                if(i == 0) Modules[i].IsSelected = true;
            }

            // The general document is created here, not when its module is opened like the others,
            // and it serves the ServerManager module type.
            var generalInfo = new MonGeneralInfoModel(model);
            var generalDocumentViewModel = new MonGeneralDocumentViewModel();
            // SetBound and SetModuleType come before Initialize, the same order
            // ShowDocumentHandler uses for every other document.
            generalDocumentViewModel.SetBound(this);
            generalDocumentViewModel.SetModuleType(MonModuleType.ServerManager);
            generalDocumentViewModel.Initialize(generalInfo);
            this.SelectedDocument = generalDocumentViewModel;
            GeneralDocument = generalDocumentViewModel;

            // Documents starts with this single entry, so a later lookup for ServerManager finds
            // it.
            Documents = new MonOrderedObservableCollection<IMonDocumentViewModel<object>>()
            {
                generalDocumentViewModel
            };

            // The undo engine must exist before GenerateMenuItems, which reads its undo and redo
            // commands.
            UndoEngine = new MonUndoEngineViewModel();
            UndoEngine.SetBound(this);
            UndoEngine.Initialize(model.ChangeTracker);

            // This FromEventPattern overload attaches by event name through reflection. Renaming
            // BeforeExecuteCommand on the client would fail at runtime rather than at compile
            // time.
            var beforeExecuteObservable = Observable.FromEventPattern<MonClientBeforeExecuteCommandEventArgs>(this.Model, nameof(this.Model.BeforeExecuteCommand));
            // ObserveOn moves the handler onto the main thread scheduler, so it can update the
            // status bar and busy properties.
            _beforeExecuteDisposable = beforeExecuteObservable.ObserveOn(RxApp.MainThreadScheduler)
                                                              .Subscribe(BeforeExecuteCommandHandler);

            var afterExecuteObservable = Observable.FromEventPattern<MonClientAfterExecuteCommandEventArgs>(this.Model, nameof(this.Model.AfterExecuteCommand));
            // Each event is observed on the main scheduler and then starts
            // AfterExecuteCommandHandler. Do does not wait for its async lambda, so handlers for
            // successive commands can overlap while an earlier one is still waiting or showing a
            // box.
            _afterExecuteDisposable = afterExecuteObservable.ObserveOn(RxApp.MainThreadScheduler)
                                                            .Do(async n => await Observable.FromAsync(async () => await AfterExecuteCommandHandler(n)))
                                                            .Subscribe();

            var dataLoadedEventObservable = Observable.FromEventPattern<MonClientDataLoadedEventArgs>(this.Model, nameof(this.Model.DataLoaded));
            // This subscription has no ObserveOn; DataLoadedHandler posts its own UI work to the
            // dispatcher.
            _dataLoadedDisposable = dataLoadedEventObservable.Subscribe(DataLoadedHandler);

            var progressInformObservable = Observable.FromEventPattern<MonProgressReportArgs>(this.Model, nameof(this.Model.ProgressReported));
            _progressInformDisposable = progressInformObservable.ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(OnProgressReported);

            // This ReactiveCommand signature requires a uint result; ShowDocumentHandler always
            // returns 0.
            ShowDocumentCommand = ReactiveCommand.Create<MonModuleType, uint>(ShowDocumentHandler);

            // Edit connection, sync, download and upload all use the same busy-based can-execute
            // condition, so they are disabled while any client command runs.
            EditConnectionCommand = ReactiveCommand.CreateFromTask(async () => await EditConnectionHandler(), 
                                                                   EditConnectionCanExecute());

            // Sync, download and upload pass the main thread scheduler as the command's output
            // scheduler.
            SyncCommand = ReactiveCommand.CreateFromTask(async () => await SyncHandlerCore(), SyncCanExecute(), 
                                                         RxApp.MainThreadScheduler);

            DownloadConfigCommand = ReactiveCommand.CreateFromTask(async () => await DownloadConfigHandler(), 
                                                                   DownloadConfigCanExecute(), 
                                                                   RxApp.MainThreadScheduler);

            UploadConfigCommand = ReactiveCommand.CreateFromTask(async () => await UploadConfigHandler(),
                                                                 UploadConfigCanExecute(),
                                                                 RxApp.MainThreadScheduler);

            // Commands created without a can-execute observable, including about and help below,
            // stay enabled while the workspace is busy.
            ShowActivationWizardCommand = ReactiveCommand.CreateFromTask(async () => await ShowActivationWizardHandler());
            ShowOpcUaImportCommand = ReactiveCommand.CreateFromTask(async () => await ShowOpcUaImportHandler());

            this.StatusBar = new MonStatusBarViewModel();
            this.StatusBar.Initialize(MonFakeModel.Instance);

            AboutCommand = ReactiveCommand.CreateFromTask(AboutHandler);
            ShowHelpCommand = ReactiveCommand.CreateFromTask(ShowHelpHandler);

            // For example, application name A, connection name Plant and endpoint srv:9000 give "A
            // - Plant (srv:9000)".
            this.Title = $"{MonBrandingUtils.FULL_APPLICATION_NAME} - {this.Model.ConnectionName} ({this.Model.Host}:{this.Model.Port})";
            // Menu generation must follow the command assignments above, because each menu item
            // captures the command reference when it is created.
            this.GenerateMenuItems();

            // The window menu is hidden on macOS only.
            this.ShowWindowMenu = !RuntimeInformation.IsOSPlatform(OSPlatform.OSX);
        }

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region Document management

        private uint ShowDocumentHandler(MonModuleType desiredModule)
        {
            // Looks up an existing document by module type. Cast requires every entry in Documents
            // to implement the context document interface, otherwise enumeration throws
            // InvalidCastException.
            var doc = Documents.Cast<IMonContextDocumentViewModel<object>>()
                               .FirstOrDefault(x => x.ModuleType == desiredModule);
      
            // Stays null when the document already exists; the found document is then selected
            // instead.
            IMonContextDocumentViewModel<IMonTrackingObject> docViewModel = null;
            
            if (doc is null)
            {
                // Each branch builds its document in the same steps: bind it to this workspace,
                // set the module type, initialize it on the matching client manager, then store it
                // in the typed property for that module.
                switch (desiredModule)
                {
                    case MonModuleType.Users:
                        var usersVm = new MonUsersDocumentViewModel();
                        usersVm.SetBound(this);
                        usersVm.SetModuleType(MonModuleType.Users);
                        usersVm.Initialize(this.Model.SecurityManager);
                        docViewModel = usersVm;
                        UsersDocument = usersVm;
                        break;
                    case MonModuleType.Roles:
                        var rolesVm = new MonRolesDocumentViewModel();
                        rolesVm.SetBound(this);
                        rolesVm.SetModuleType(MonModuleType.Roles);
                        rolesVm.Initialize(this.Model.SecurityManager);
                        docViewModel = rolesVm;
                        RolesDocument = rolesVm;
                        break;
                    case MonModuleType.Devices:
                        var devicesVm = new MonDevicesDocumentViewModel();
                        devicesVm.SetBound(this);
                        devicesVm.SetModuleType(MonModuleType.Devices);
                        devicesVm.Initialize(this.Model.DeviceManager);
                        docViewModel = devicesVm;
                        DevicesDocument = devicesVm;
                        break;
                    case MonModuleType.Tags:
                        var tagsVm = new MonTagsDocumentViewModel();
                        tagsVm.SetBound(this);
                        tagsVm.SetModuleType(MonModuleType.Tags);
                        tagsVm.Initialize(this.Model.TagManager);
                        docViewModel = tagsVm;
                        TagsDocument = tagsVm;
                        break;
                    case MonModuleType.OpcUa:
                        var opcUaVM = new MonOpcUaDocumentViewModel();
                        opcUaVM.SetBound(this);
                        opcUaVM.SetModuleType(MonModuleType.OpcUa);
                        // The OPC UA document is initialized through InitializeUnknown instead of
                        // Initialize.
                        opcUaVM.InitializeUnknown(this.Model.OpcUaManager);
                        docViewModel = opcUaVM;
                        OpcUaDocument = opcUaVM;
                        break;
                    // No document is built for ServerManager; the general document created in
                    // InitializeCore serves it.
                    case MonModuleType.ServerManager:
                        break;
                    case MonModuleType.Stores:
                        var storesVm = new MonStoreDocumentViewModel();
                        storesVm.SetBound(this);
                        storesVm.SetModuleType(MonModuleType.Stores);
                        storesVm.Initialize(this.Model.StoreManager);
                        docViewModel = storesVm;
                        StoresDocument = storesVm;
                        break;
                    case MonModuleType.TimeSeries:
                        var timeseriesVm = new MonTimeSeriesDocumentViewModel();
                        timeseriesVm.SetBound(this);
                        timeseriesVm.SetModuleType(MonModuleType.TimeSeries);
                        timeseriesVm.Initialize(this.Model.TimeSeriesManager);
                        docViewModel = timeseriesVm;
                        TimeSeriesDocument = timeseriesVm;
                        break;
                    case MonModuleType.Scripts:
                        var scriptVm = new MonScriptsDocumentViewModel();
                        scriptVm.SetBound(this);
                        scriptVm.SetModuleType(MonModuleType.Scripts);
                        scriptVm.Initialize(this.Model.ScriptManager);
                        docViewModel = scriptVm;
                        ScriptsDocument = scriptVm;
                        break;
                    default:
                        // Module types not listed in this switch are rejected.
                        throw new ArgumentOutOfRangeException(nameof(desiredModule), desiredModule, null);
                }

                // The insertion index is the module's position in ModuleTypes, clamped to the
                // current document count. With only the general document open, opening Tags
                // (position 2) clamps to 1 and appends; opening Devices (position 1) next inserts
                // at 1, before Tags.
                var imGuess = 0;
                for (var i = 0; i < ModuleTypes.Length; i++)
                {
                    if (ModuleTypes[i] == desiredModule)
                    {
                        imGuess = i;
                        break;
                    }
                }

                if (imGuess >= Documents.Count) imGuess = Documents.Count;
                Documents.Insert(imGuess, docViewModel);
            }

            // Reached only when the module was not open and no branch produced a view model. In
            // this switch that happens for ServerManager when the general document is absent.
            if (docViewModel == null && doc == null)
            {
                throw new SomethingWentWrongException("Bad document");
            }

            // Only the module item whose Model equals the requested type stays selected; all
            // others are cleared. Selection therefore follows navigation started through this
            // command.
            foreach (var moduleItemViewModel in this.Modules)
            {
                moduleItemViewModel.IsSelected = moduleItemViewModel.Model == desiredModule;
            }

            // A newly built document takes precedence; otherwise the existing one found above is
            // selected.
            this.SelectedDocument = (IMonContextDocumentViewModel<object>)docViewModel ?? doc;

            return 0;
        }

        /// <summary>
        /// Takes a MonModuleType parameter and opens or focuses the document for that module.
        /// </summary>
        public ICommand ShowDocumentCommand
        {
            get => _openDocumentCommand;
            private set => this.RaiseAndSetIfChanged(ref _openDocumentCommand, value);
        }

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region Connection management

        public ICommand EditConnectionCommand
        {
            get => _editConnectionCommand;
            private set => this.RaiseAndSetIfChanged(ref _editConnectionCommand, value);
        }

        /// <summary>
        /// Edits a clone of the connection selected in the bound connection manager, so nothing
        /// changes unless the dialog returns true.
        /// </summary>
        private async Task EditConnectionHandler()
        {
            // First throws if the bound manager has no selected connection, so a selection must
            // exist when the command runs.
            var connectionData = this.KnownBound.Connections.SelectedItems.First().Model;
            var connectionDataCopy = (MonManagerConnectionData)connectionData.Clone();

            var viewModel = new MonEditConnectionSettingsViewModel();
            viewModel.Initialize(connectionDataCopy);
            viewModel.IsHotEdit = true;

            var result = await MonInteractions.ShowEditConnectionWindow.Handle(viewModel);
            if (result)
            {
                // On confirmation the copy is written into the live client and back into the
                // stored connection data, then EndEdit persists the collection. If EndEdit fails,
                // the error is shown but the client keeps the new settings.
                connectionDataCopy.FillClient(this.Model);
                connectionDataCopy.FillConnectionData(connectionData);
                try
                {
                    this.KnownBound.Connections.Model.EndEdit();
                }
                catch (Exception ex)
                {
                    var msgBox = MonMessageBoxViewModel.Show(String.Format(Resources.Error_MonConnectionCollectionViewModel_connection_data_file_could_not_be_saved, ex.Message),
                                                             MonBrandingUtils.FULL_APPLICATION_NAME, 
                                                             MonMessageBoxButton.OK, 
                                                             MonMessageBoxImage.Error);
                    await MonInteractions.ShowMessageBox.Handle(msgBox);
                }
            }
        }

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region SyncCommand

        private IObservable<bool> EditConnectionCanExecute()
        {
            // Enabled exactly when IsBusy is false. WhenAnyValue re-evaluates on the IsBusy
            // notifications raised by the busy counter methods.
            return this.WhenAnyValue(x => x.IsBusy, 
                                     isBusy => !isBusy);
        }

        /// <summary>
        /// Same condition as EditConnectionCanExecute, but public.
        /// </summary>
        public IObservable<bool> SyncCanExecute()
        {
            return this.WhenAnyValue(x => x.IsBusy, 
                                     isBusy => !isBusy);
        }

        /// <summary>
        /// Builds an error message from a synchronization response and shows it in a modal box
        /// unless the result is Ok.
        /// </summary>
        private async Task UpdateResponseHandler(MonUpdateDataResponse updateResp)
        {
            string message = String.Empty;

            if (updateResp.Result == MonUpdateDataResult.Failed)
            {
                // A failed update includes only the first server message, and a null message list
                // gives an empty line. The success count passed to the format is 0, out of Total.
                var lastMessage = Environment.NewLine + (updateResp.Messages?.FirstOrDefault() ?? String.Empty);
                message = String.Format(Resources.Error_MonConnectionViewModel_SyncCore_Failed_to_update_data,
                                        0,
                                        updateResp.Total,
                                        lastMessage);
            }
            else if(updateResp.Result == MonUpdateDataResult.Rejected)
            {
                // A rejected update lists every message, each on its own line after a leading
                // blank line. The success count is Total minus the number of bad indices; for
                // example, Total 10 with 3 bad indices passes 7 and 10.
                var lastMessages = String.Empty + Environment.NewLine;
                foreach (var msg in updateResp.Messages)
                {
                    lastMessages += Environment.NewLine + msg;
                }

                message = String.Format(Resources.Error_MonConnectionViewModel_SyncCore_Some_errors_occurred_during_the_data_update,
                                        updateResp.Total - updateResp.BadIndices.Length,
                                        updateResp.Total,
                                        lastMessages);
            }

            // An Ok result shows nothing.
            if (updateResp.Result != MonUpdateDataResult.Ok)
            {
                var msgBox = MonMessageBoxViewModel.Show(message,
                                                         MonBrandingUtils.FULL_APPLICATION_NAME,
                                                         MonMessageBoxButton.OK,
                                                         MonMessageBoxImage.Error);

                await MonInteractions.ShowMessageBox.Handle(msgBox);
            }
        }

        /// <summary>
        /// This method never touches the busy counter; the busy state comes only from the client's
        /// command events.
        /// </summary>
        private async Task SyncHandlerCore()
        {
            MonUpdateDataResponse updateResp = null;
            try
            {
                // Any exception from SynchronizeAsync is discarded; updateResp then stays null and
                // no response dialog appears.
                updateResp = await this.Model.SynchronizeAsync();
            }
            catch
            {
            }

            if (updateResp != null)
            {
                await UpdateResponseHandler(updateResp);
            }
        }

        public ICommand SyncCommand
        {
            get => _syncCommand;
            private set => this.RaiseAndSetIfChanged(ref _syncCommand, value);
        }

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region ShowActivationWizardHandler

        private async Task ShowActivationWizardHandler()
        {
            // A new wizard view model is created on each call and initialized on
            // MonFakeModel.Instance, not on the connected client.
            var viewModel = new MonActivationWizardViewModel();
            viewModel.Initialize(MonFakeModel.Instance);
            await MonInteractions.ShowActivationWizardWindow.Handle(viewModel);
        }

        public ICommand ShowActivationWizardCommand
        {
            get => _showActivationWizzardCommand;
            private set => this.RaiseAndSetIfChanged(ref _showActivationWizzardCommand, value);
        }

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region ShowOpcUaImportHandler

        public ICommand ShowOpcUaImportCommand
        {
            get => _showOpcUaImportCommand;
            private set => this.RaiseAndSetIfChanged(ref _showOpcUaImportCommand, value);
        }

        private async Task ShowOpcUaImportHandler()
        {
            // A new browser model is created for each window, and it is disconnected once the
            // window's interaction completes.
            var opcUaBrowserModel = new MonOpcUaBrowserModel();
            var opcUaImportVm = new MonOpcUaImportViewModel();
            opcUaImportVm.Initialize(opcUaBrowserModel);
            await MonInteractions.ShowOpcUaImportWindow.Handle(opcUaImportVm);
            // Closing the window ends the OPC UA session.
            opcUaBrowserModel.Disconnect();
        }

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region DownloadConfigCommand

        private async Task DownloadConfigHandler()
        {
            // Asks for a target file first; if the dialog result is not OK, the method returns
            // before anything is downloaded.
            var viewModel = new MonOpenSaveDialogViewModel();
            // The suggested name comes from GetDefaultFileName with "config" as its argument, and
            // the dialog uses the config file filter.
            viewModel.InitialFileName = MonAdminUtils.GetDefaultFileName("config");
            viewModel.Filters = MonAdminUtils.GetConfigFileFilter();
            viewModel.Mode = MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.SaveFile;

            var result = await MonInteractions.ShowOpenSaveDialog.Handle(viewModel);
            if (result != MonMessageBoxResult.OK) return;

            // The download is outside the try below, so any exception here propagates out of the
            // command and no file is written.
            var response = await this.Model.DownloadConfigAsync(MonAdminUtils.FakeCancellation);

            try
            {
                // The busy count covers only the file write. FileNames[0] is the path chosen in
                // the save dialog.
                this.IncreaseBusySignal();
                await File.WriteAllBytesAsync(viewModel.FileNames[0], response.Data);
            }
            catch (Exception ex)
            {
                var msgBox = MonMessageBoxViewModel.Show(String.Format(Resources.Error_DownloadConfigCore_Failed_to_save_config, ex.Message),
                                                         MonBrandingUtils.FULL_APPLICATION_NAME,
                                                         MonMessageBoxButton.OK,
                                                         MonMessageBoxImage.Error);
                await MonInteractions.ShowMessageBox.Handle(msgBox);
            }
            finally
            {
                // Runs on success and on failure, balancing the increase above even when the error
                // box is shown.
                this.DecreaseBusySignal();
            }
        }

        private IObservable<bool> DownloadConfigCanExecute()
        {
            return this.WhenAnyValue(x => x.IsBusy,
                                     isBusy => !isBusy);
        }

        public ICommand DownloadConfigCommand
        {
            get => _downloadConfigCommand;
            private set => this.RaiseAndSetIfChanged(ref _downloadConfigCommand, value);
        }

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region UploadConfigCommand

        private async Task UploadConfigHandler()
        {
            // Picks a single configuration file, reads it fully, asks for confirmation, then sends
            // it to the server.
            var viewModel = new MonOpenSaveDialogViewModel();
            viewModel.Filters = MonAdminUtils.GetConfigFileFilter();
            viewModel.Mode = MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.OpenFile;
            // Because multiple selection is off, FileNames[0] below is the one chosen file.
            viewModel.AllowMultiple = false;

            var result = await MonInteractions.ShowOpenSaveDialog.Handle(viewModel);
            if (result != MonMessageBoxResult.OK) return;

            byte[] configData;

            try
            {
                // The whole file is read into memory before the confirmation. A read error shows a
                // message and ends the command without uploading.
                configData = await File.ReadAllBytesAsync(viewModel.FileNames[0], MonAdminUtils.FakeCancellation);
            }
            catch (Exception ex)
            {
                var msgBox = MonMessageBoxViewModel.Show(String.Format(Resources.Error_UploadConfigHandler_Failed_to_open_config_file, ex.Message), 
                                                         MonBrandingUtils.FULL_APPLICATION_NAME, 
                                                         MonMessageBoxButton.OK, 
                                                         MonMessageBoxImage.Error);

                await MonInteractions.ShowMessageBox.Handle(msgBox);
                return;
            }

            // The Yes/No confirmation appears only after the read succeeds; any answer other than
            // Yes returns without uploading.
            var confirmBox = MonMessageBoxViewModel.Show(Resources.Text_UploadConfigHandler_The_configuration_will_upload_to_the_server_immediately, 
                                                         MonBrandingUtils.FULL_APPLICATION_NAME, 
                                                         MonMessageBoxButton.YesNo, 
                                                         MonMessageBoxImage.Exclamation);

            result = await MonInteractions.ShowMessageBox.Handle(confirmBox);
            if (result != MonMessageBoxResult.Yes) return;

            try
            {
                // Upload errors are caught and shown in a box. This method does not change the
                // busy counter.
                await this.Model.UploadConfigAsync(configData, MonAdminUtils.FakeCancellation);
            }
            catch (Exception ex)
            {
                var msgBox = MonMessageBoxViewModel.Show(String.Format(Resources.Error_UploadConfigHandler_Failed_to_open_config_file, ex.Message), 
                                                         MonBrandingUtils.FULL_APPLICATION_NAME, 
                                                         MonMessageBoxButton.OK, 
                                                         MonMessageBoxImage.Error);

                await MonInteractions.ShowMessageBox.Handle(msgBox);
            }
        }


        private IObservable<bool> UploadConfigCanExecute()
        {
            return this.WhenAnyValue(x => x.IsBusy,
                                     isBusy => !isBusy);
        }

        public ICommand UploadConfigCommand
        {
            get => _uploadConfigCommand;
            private set => this.RaiseAndSetIfChanged(ref _uploadConfigCommand, value);
        }


        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region HelpCommand

        private async Task ShowHelpHandler()
        {
            // A docs URL that starts with "http", which also covers "https", is used as it is. Any
            // other value is replaced by the Docs folder under the application base directory.
            var url = MonBranding.Current.DocsSiteUrl;

            try
            {
                if (!url.StartsWith("http"))
                {
                    url = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Docs");
                }

                MonAdminUtils.OpenWebPage(url);
            }
            catch (Exception ex)
            {
                // The error text names the URL actually attempted, which is the Docs folder path
                // when the replacement above applied.
                var msgBox = MonMessageBoxViewModel.Show(String.Format(Resources.Error_FailedToOpenWebPage, url, ex.Message), 
                                                         MonBrandingUtils.FULL_APPLICATION_NAME, 
                                                         MonMessageBoxButton.OK, 
                                                         MonMessageBoxImage.Error);
                await MonInteractions.ShowMessageBox.Handle(msgBox);
            }
        }

        public ICommand ShowHelpCommand
        {
            get => _showHelpCommand;
            private set => this.RaiseAndSetIfChanged(ref _showHelpCommand, value);
        }

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region AboutCommand

        private async Task AboutHandler()
        {
            // A new about view model is created on each call, and the handler awaits the
            // interaction that shows it.
            var viewModel = new MonAboutViewModel();
            await MonInteractions.ShowAboutWindow.Handle(viewModel);
        }

        public ICommand AboutCommand
        {
            get => _aboutCommand;
            private set => this.RaiseAndSetIfChanged(ref _aboutCommand, value);
        }

        public bool ShowWindowMenu
        {
            // Backed by _showNativeMenu and set once in InitializeCore.
            get => _showNativeMenu;
            private set => this.RaiseAndSetIfChanged(ref _showNativeMenu, value);
        }

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////

        public MonOrderedObservableCollection<MonMenuItemViewModel> MenuItems
        {
            get => _menuItems;
            private set => this.RaiseAndSetIfChanged(ref _menuItems, value);
        }

        /// <summary>
        /// Builds the whole menu tree in a local collection and assigns MenuItems once at the end,
        /// so bindings see a single change instead of each addition.
        /// </summary>
        private void GenerateMenuItems()
        {
            var menuItems = new MonOrderedObservableCollection<MonMenuItemViewModel>();
            var fileGroupViewModel = new MonMenuItemViewModel()
            {
                Title = "File"
            };
            // Top-level groups are initialized with MonFakeModel.Instance. Leaf items are not
            // initialized and carry only a title and, for most, a command.
            fileGroupViewModel.Initialize(MonFakeModel.Instance);
            menuItems.Add(fileGroupViewModel);

            // Upload and download bind the same command instances as UploadConfigCommand and
            // DownloadConfigCommand, so they share the busy-based enabling.
            var uploadConfigMenuItem = new MonMenuItemViewModel()
            {
                Title = "Upload...",
                Command = UploadConfigCommand,
            };
            fileGroupViewModel.SubItems.Add(uploadConfigMenuItem);

            var downloadConfigMenuItem = new MonMenuItemViewModel()
            {
                Title = "Download...",
                Command = DownloadConfigCommand,
            };
            fileGroupViewModel.SubItems.Add(downloadConfigMenuItem);

            // An item titled "-" with no command sits between the config items and Exit.
            fileGroupViewModel.SubItems.Add(new MonMenuItemViewModel()
            {
                Title = "-",
            });

            // Exit closes the first MonWorkspaceWindow of a classic desktop lifetime. Under any
            // other lifetime the command does nothing.
            var exitViewModel = new MonMenuItemViewModel()
            {
                Title = "Exit...",
                Command = ReactiveCommand.Create(() =>
                {
                    if (Application.Current.ApplicationLifetime is ClassicDesktopStyleApplicationLifetime classicDesktopStyleApplicationLifetime)
                    {
                        classicDesktopStyleApplicationLifetime.Windows.OfType<MonWorkspaceWindow>().FirstOrDefault()?.Close();
                    }
                })
            };
            fileGroupViewModel.SubItems.Add(exitViewModel);


            var editConfigViewModel = new MonMenuItemViewModel()
            {
                Title = "Edit"  
            };
            editConfigViewModel.Initialize(MonFakeModel.Instance);
            menuItems.Add(editConfigViewModel);

            // Undo and redo bind the undo engine's own commands and pass 1 as the parameter.
            var undoMenuItem = new MonMenuItemViewModel()
            {
                Title = "Undo",
                Command = this.UndoEngine.UndoCommand,
                CommandParameter = 1,
            };
            editConfigViewModel.SubItems.Add(undoMenuItem);

            var redoMenuItem = new MonMenuItemViewModel()
            {
                Title = "Redo",
                Command = this.UndoEngine.RedoCommand,
                CommandParameter = 1,
            };
            editConfigViewModel.SubItems.Add(redoMenuItem);

            // Sync binds SyncCommand, so it is disabled while busy.
            var syncMenuItem = new MonMenuItemViewModel()
            {
                Title = "Sync",
                Command = SyncCommand,
            };
            editConfigViewModel.SubItems.Add(syncMenuItem);

            // The Tools group holds the activation wizard and a nested CSV Generators submenu,
            // which is itself initialized as a group.
            var activationWizardGroup = new MonMenuItemViewModel()
            {
                Title = "Tools",
            };
            activationWizardGroup.Initialize(MonFakeModel.Instance);
            menuItems.Add(activationWizardGroup);

            var activationWizardViewModel = new MonMenuItemViewModel()
            {
                Title = "Activation Wizard",
                Command = ShowActivationWizardCommand,
            };
            activationWizardGroup.SubItems.Add(activationWizardViewModel);

            var opcUaImportMenu = new MonMenuItemViewModel()
            {
                Title = "CSV Generators",
            };
            opcUaImportMenu.Initialize(MonFakeModel.Instance);
            activationWizardGroup.SubItems.Add(opcUaImportMenu);

            var createOpcUaCsvFromWizardViewModel = new MonMenuItemViewModel()
            {
                Title = "OPC UA -> CSV...",
                Command = ShowOpcUaImportCommand,
            };
            opcUaImportMenu.SubItems.Add(createOpcUaCsvFromWizardViewModel);

            // The Help group holds the docs and about commands, neither of which has a can-execute
            // condition.
            var helpMenuItem = new MonMenuItemViewModel()
            {
                Title = "Help",
            };
            helpMenuItem.Initialize(MonFakeModel.Instance);
            menuItems.Add(helpMenuItem);

            var docsMenuItem = new MonMenuItemViewModel()
            {
                Title = "Go to Docs...",
                Command = ShowHelpCommand,
            };
            helpMenuItem.SubItems.Add(docsMenuItem);

            var aboutMenuItem = new MonMenuItemViewModel()
            {
                Title = "About",
                Command = AboutCommand,
            };
            helpMenuItem.SubItems.Add(aboutMenuItem);

            // Assigned only after the whole tree is built.
            MenuItems = menuItems;
        }

        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region Specific documents
        
        public MonTagsDocumentViewModel TagsDocument
        {
            // Set when ShowDocumentHandler first builds the tags document and never cleared. Like
            // the other lazily built documents, it stays null until its module has been opened.
            get => _tagsDocument;
            private set => this.RaiseAndSetIfChanged(ref _tagsDocument, value);
        }

        public MonTimeSeriesDocumentViewModel TimeSeriesDocument
        {
            get => _timeSeriesDocument;
            private set => this.RaiseAndSetIfChanged(ref _timeSeriesDocument, value);
        }

        public MonScriptsDocumentViewModel ScriptsDocument
        {
            get => _scriptsDocument;
            private set => this.RaiseAndSetIfChanged(ref _scriptsDocument, value);
        }

        public MonStoreDocumentViewModel StoresDocument
        {
            get => _storesDocument;
            private set => this.RaiseAndSetIfChanged(ref _storesDocument, value);
        }

        public MonDevicesDocumentViewModel DevicesDocument
        {
            get => _devicesDocument;
            private set => this.RaiseAndSetIfChanged(ref _devicesDocument, value);
        }

        public MonRolesDocumentViewModel RolesDocument
        {
            get => _rolesDocument;
            private set => this.RaiseAndSetIfChanged(ref _rolesDocument, value);
        }

        public MonUsersDocumentViewModel UsersDocument
        {
            get => _usersDocument;
            private set => this.RaiseAndSetIfChanged(ref _usersDocument, value);
        }

        public MonGeneralDocumentViewModel GeneralDocument
        {
            // Unlike the other typed documents, this one is set during InitializeCore, so it is
            // available from the start.
            get => _generalDocument;
            private set => this.RaiseAndSetIfChanged(ref _generalDocument, value);
        }

        public MonOpcUaDocumentViewModel OpcUaDocument
        {
            get => _opcUaDocument;
            private set => this.RaiseAndSetIfChanged(ref _opcUaDocument, value);
        }

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region Bound ViewModels

        public object Bound => this.KnownBound;

        /// <summary>
        /// Null until SetBound runs; EditConnectionHandler reads the selected connection through
        /// it.
        /// </summary>
        public MonConnectionManagerViewModel KnownBound { get; private set; }

        public void SetBound([NotNull] MonConnectionManagerViewModel bound)
        {
            // Null is rejected with ArgumentNullException.
            this.KnownBound = bound ?? throw new ArgumentNullException(nameof(bound));
        }

        #endregion
        //////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////
        #region Fields
        private bool _hideBusyIndicator;
        /// <summary>
        /// Backs ShowWindowMenu.
        /// </summary>
        private bool _showNativeMenu;

        /// <summary>
        /// Busy counter shared by the increase and decrease methods and read through Interlocked in
        /// IsBusy.
        /// </summary>
        private long _busySignal = 0;

        private string _busyMessage;
        private string _title;
        private string _undoButtonHint;
        private string _redoButtonHint;
        private string _detailBusyMessage;

        /// <summary>
        /// Subscription handles kept so that Dispose can detach from the client's events.
        /// </summary>
        private IDisposable _beforeExecuteDisposable;
        private IDisposable _afterExecuteDisposable;
        private IDisposable _dataLoadedDisposable;
        private IDisposable _progressInformDisposable;

        private ICommand _syncCommand;
        private ICommand _showActivationWizzardCommand;
        /// <summary>
        /// Backs ShowDocumentCommand.
        /// </summary>
        private ICommand _openDocumentCommand;
        private ICommand _downloadConfigCommand;
        private ICommand _uploadConfigCommand;
        private ICommand _editConnectionCommand;
        private ICommand _showOpcUaImportCommand;
        private ICommand _aboutCommand;
        private ICommand _showHelpCommand;

        private IMonDocumentViewModel<object> _selectedDocument;
        private MonOrderedObservableCollection<MonModuleItemViewModel> _modules;
        private MonOrderedObservableCollection<IMonDocumentViewModel<object>> _documents;
        private MonUndoEngineViewModel _undoEngine;
        private MonStatusBarViewModel _statusBar;

        /// <summary>
        /// Typed references to the documents built when their modules are opened; each one is also
        /// an entry in Documents.
        /// </summary>
        private MonTagsDocumentViewModel _tagsDocument;
        private MonTimeSeriesDocumentViewModel _timeSeriesDocument;
        private MonScriptsDocumentViewModel _scriptsDocument;
        private MonStoreDocumentViewModel _storesDocument;
        private MonDevicesDocumentViewModel _devicesDocument;
        private MonRolesDocumentViewModel _rolesDocument;
        private MonUsersDocumentViewModel _usersDocument;
        private MonGeneralDocumentViewModel _generalDocument;
        private MonOpcUaDocumentViewModel _opcUaDocument;
        private MonOrderedObservableCollection<MonMenuItemViewModel> _menuItems;

        #endregion
    }
}
