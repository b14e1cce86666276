/*
 * Browses an OPC UA server as a lazily loaded tree and gathers selected variables into an import
 * collection that can be saved as CSV. InitializeCore builds the ReactiveUI commands. Their
 * can-execute streams follow Model.IsConnected and the tree's current item. A successful connect
 * replaces ObjectTree with three root folders, whose children are fetched on the thread pool
 * through Model.GetChildItems. Imports run Model.ImportItems in the background, report progress
 * through BrowseCallback into BusyText, and stop when CancelImportCommand fires. The handlers
 * share the IsBusy, BusyText and ShowCancellationButton state through SetBusy, clear it in finally
 * blocks, and report failures through the message box interaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DynamicData;
using Briretec.Common.Infrastructure.Errors;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpcUaImport.Model;
using Briretec.Mos.Administrator.Mvvm.OpenSaveDialog;
using Briretec.Mos.Administrator.Mvvm.Trees;
using Briretec.Mos.Administrator.Mvvm.Trees.Model;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Runtime.OpcUa;
using Briretec.Mos.Core.Tags;
using Opc.Ua;
using ReactiveUI;
using Splat;

namespace Briretec.Mos.Administrator.Mvvm.OpcUaImport.ViewModel
{
  public class MonOpcUaImportViewModel: MonViewModelBase<MonOpcUaBrowserModel>
  {
    private bool _isBusy;

    private bool _showCancellationButton;

    private string _busyText;

    /// <summary>
    /// Running total of references that BrowseCallback has received during the current import;
    /// ImportItemsHandler resets it to zero at the start of each run.
    /// </summary>
    private int _referenceCounter;

    private ICommand _connectCommand;

    private ICommand _disconnectCommand;

    private ICommand _importItemCommand;

    private ICommand _refreshCommand;

    private ICommand _saveToCsvCommand;

    private ICommand _loadCertificateCommand;

    private ICommand _resetCertificateCommand;

    private ICommand _setPasswordCommand;

    private ReactiveCommand<Unit, Unit> _importBranchCommand;

    private ReactiveCommand<Unit, Unit> _cancelImportCommand;

    private MonLazyTreeViewModel<MonFakeModel> _objectTree;

    private MonOpcUaImportCollectionViewModel _importCollection;

    /// <summary>
    /// ObjectTree is null until a connect succeeds, and ImportCollection is null before
    /// InitializeCore runs, so both are disposed through null-conditional calls after the base has
    /// disposed.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
      ObjectTree?.Dispose();
      ImportCollection?.Dispose();
    }

    protected override void InitializeCore(MonOpcUaBrowserModel model)
    {
      base.InitializeCore(model);
      model.LoadProfiles();
      // Connect is enabled only while the model is not connected, and Disconnect only while it is;
      // ObserveOn moves can-execute changes onto the UI thread.
      ConnectCommand = ReactiveCommand.CreateFromTask(ConnectHandler, this.Model.WhenAnyValue(x => x.IsConnected, x => !x).ObserveOn(RxApp.MainThreadScheduler));
      DisconnectCommand = ReactiveCommand.CreateFromTask(DisconnectHandler, this.Model.WhenAnyValue(x => x.IsConnected).ObserveOn(RxApp.MainThreadScheduler));
      // Observable.StartAsync cancels the token it passes when its subscription is disposed, and
      // TakeUntil disposes that subscription when CancelImportCommand emits, so cancelling reaches
      // ImportItemsHandler. The lambda reads CancelImportCommand only when the command executes,
      // which is why assigning it two lines later still works.
      ImportBranchCommand =  ReactiveCommand.CreateFromObservable(() => Observable.StartAsync(ct => ImportItemsHandler(true, ct)).TakeUntil(CancelImportCommand), ImportBranchCanExecute());
      ImportItemCommand = ReactiveCommand.CreateFromObservable(() => Observable.StartAsync(ct => ImportItemsHandler(false, ct)).TakeUntil(CancelImportCommand), ImportItemCanExecute());
      // Cancel is enabled only while ImportBranchCommand is executing; it follows neither the item
      // command nor IsBusy.
      CancelImportCommand = ReactiveCommand.Create(() => { }, ImportBranchCommand.IsExecuting);
      RefreshCommand = ReactiveCommand.CreateFromTask(async () => { await this.RefreshHandler(); }, RefreshCanExecute());
      SaveToCsvCommand = ReactiveCommand.CreateFromTask(SaveToCsvHandler);
      LoadCertificateCommand = ReactiveCommand.CreateFromTask(LoadCertificateHandle);
      // Reset is enabled whenever a certificate file path is set, and it disables itself once
      // ResetCertificateHandler clears SslFile.
      ResetCertificateCommand = ReactiveCommand.Create(ResetCertificateHandler, Model.WhenAnyValue(x => x.SslFile).Select(ssl => !(ssl is null)));
      SetPasswordCommand = ReactiveCommand.CreateFromTask(SetPasswordHandler);

      // The collection gets its own CSV import model; imported rows are added through
      // ImportCollection.Model and saved from it as well.
      var importModel = new MonOpcUaCsvImportModel();
      ImportCollection = new MonOpcUaImportCollectionViewModel();
      ImportCollection.Initialize(importModel);
    }

    /// <summary>
    /// Root factory for the tree: the Objects, Types and Views folders, keyed by the standard OPC
    /// UA NodeIds. They have fixed titles and icons and no weight function, while their children
    /// carry MonOpcUaItemHandle handles.
    /// </summary>
    private IList<IMonLazyTreeItemModelBase> GetRoots(IMonTreeViewModelBase bound, MonFakeModel model)
    {
      var roots = new List<IMonLazyTreeItemModelBase>();

      roots.Add(new MonLazyTreeItemModel<NodeId>(GetNextItemsAsync, x => "Objects", x => MonAdminConstants.IconFolder16, ErrorHandler, null, ObjectIds.ObjectsFolder));
      roots.Add(new MonLazyTreeItemModel<NodeId>(GetNextItemsAsync, x => "Types", x => MonAdminConstants.IconFolder16, ErrorHandler, null, ObjectIds.TypesFolder));
      roots.Add(new MonLazyTreeItemModel<NodeId>(GetNextItemsAsync, x => "Views", x => MonAdminConstants.IconFolder16, ErrorHandler, null, ObjectIds.ViewsFolder));

      return roots;
    }

    /// <summary>
    /// Turns a failed lazy load into an error entry on the node; a null exception still yields the
    /// text "Error ()".
    /// </summary>
    private MonLazyErrorInfo ErrorHandler(IMonLazyTreeItemModelBase badNode, Exception error)
    {
      var message = $"Error ({error?.Message})";

      return new MonLazyErrorInfo(true, message);
    }

    /// <summary>
    /// Weight used by the tree for each child: 0 when the handle is not a MonOpcUaItemHandle, 100
    /// for organizing nodes, and Int32.MaxValue for non-organizing items.
    /// </summary>
    private int GetWeight(IMonLazyTreeItemModelBase model)
    {
      var tagHandle = model.UnknownHandle as MonOpcUaItemHandle;
      if (tagHandle is null)
      {
        return 0;
      }

      if(!tagHandle.IsOrganizing)
      {
        return Int32.MaxValue;
      }

      return 100;
    }
    private async Task<IEnumerable<IMonLazyTreeItemModelBase>> GetNextItemsAsync(IMonLazyTreeItemModelBase parentModel)
    {
      // The parent's handle is passed as task state, so it is a NodeId for the roots and a
      // MonOpcUaItemHandle deeper down. A null result produces an empty child list, not an error.
      IEnumerable<MonOpcUaItemHandle> items = await Task.Factory.StartNew(s => Model.GetChildItems(s), parentModel.UnknownHandle);
      var result = new List<IMonLazyTreeItemModelBase>();
      if(items is null)
      {
        return result;
      }

      foreach(var item in items)
      {
        // Each child gets the same callbacks, including this method, so every level of the tree
        // loads the same way on expansion.
        var model = new MonLazyTreeItemModel<MonOpcUaItemHandle>(GetNextItemsAsync, GetTitle, GetIcon, ErrorHandler, GetWeight, item);
        result.Add(model);
      }

      return result;
    }

    /// <summary>
    /// Only reached by nodes with a MonOpcUaItemHandle, because the roots supply their own icon
    /// lambda; any other model type throws.
    /// </summary>
    private object GetIcon(IMonLazyTreeItemModelBase model)
    {
      if (model is IMonLazyTreeItemModel<MonOpcUaItemHandle> tagModel)
      {
        if (tagModel.Handle.IsOrganizing)
        {
          return MonAdminConstants.IconFolder16;
        }

        return MonAdminConstants.IconTag16;
      }

      throw new SomethingWentWrongException("Unsupported node model");
    }

    /// <summary>
    /// Organizing nodes show just their display text. Other items append access level and type: a
    /// readable Double named Temp becomes "Temp (&lt;access text&gt;,Double)", and a null DataType
    /// shows "Unsupported".
    /// </summary>
    private string GetTitle(IMonLazyTreeItemModelBase model)
    {
      if (model is IMonLazyTreeItemModel<MonOpcUaItemHandle> tagModel)
      {
        var handle = tagModel.Handle;
        var builder = new StringBuilder(handle.DisplayText);

        if (!handle.IsOrganizing)
        {
          builder.Append(" (");

          builder.Append(MonOpcUaUtils.GetAccessLevelDisplayText(handle.AccessLevel, out var rights));

          var dataTypeName = handle.DataType == null ? "Unsupported" : handle.DataType.Name;
          builder.Append($",{dataTypeName})");
        }

        return builder.ToString();
      }

      throw new SomethingWentWrongException("Unsupported node model");
    }

    public ICommand ConnectCommand
    {
      get => this._connectCommand;
      private set => this.RaiseAndSetIfChanged(ref this._connectCommand, value);
    }

    /// <summary>
    /// The busy overlay is cleared in the outer finally, even if showing the error message itself
    /// throws.
    /// </summary>
    private async Task ConnectHandler()
    {
      try
      {
        SetBusy(true, Resources.Text_MonOpcUaImportViewModel_Connecting);

        try
        {
          // Connect runs on the thread pool. Only after it succeeds is the old tree disposed and a
          // new one built, so the roots browse the new session.
          await Task.Factory.StartNew(this.Model.Connect);
          ObjectTree?.Dispose();
          this.ObjectTree = new MonLazyTreeViewModel<MonFakeModel>(GetRoots);
          this.ObjectTree.Initialize(MonFakeModel.Instance);
        }
        catch (Exception e)
        {
          var message = MonMessageBoxViewModel.Show(string.Format(Resources.Error_MonOpcUaImportViewModel_CouldntConnectToOpcUa, e.Message), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
          await MonInteractions.ShowMessageBox.Handle(message);
        }
      }
      finally
      {
        SetBusy(false, string.Empty);
      }
    }

    public ICommand DisconnectCommand
    {
      get => this._disconnectCommand;
      private set => this.RaiseAndSetIfChanged(ref this._disconnectCommand, value);
    }

    private async Task DisconnectHandler()
    {
      try
      {
        SetBusy(true, Resources.Text_MonOpcUaImportViewModel_Disconnecting);
        try
        {
          // Unlike Connect, Disconnect runs synchronously on the calling thread.
          this.Model.Disconnect();
        }
        catch (Exception e)
        {
          var message = MonMessageBoxViewModel.Show(string.Format(Resources.Error_MonOpcUaImportViewModel_CouldntDisconnectFromOpcUa, e.Message), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
          await MonInteractions.ShowMessageBox.Handle(message);
        }
      }
      finally
      {
        SetBusy(false, string.Empty);
      }
    }

    /// <summary>
    /// Adds each batch to the running total; for example, batches of 50 and 30 references show 80
    /// in the busy text.
    /// </summary>
    private void BrowseCallback(MonBrowsingCallbackEventArgs args)
    {
      _referenceCounter += args.References.Count;
      BusyText = string.Format(Resources.Text_MonOpcUaImportViewModel_BrowsingItemsReceived, _referenceCounter);
    }

    /// <summary>
    /// parameter is true for a branch import and false for a single item. It is passed to
    /// ImportItems both as is and negated, so a branch sends true, false and an item sends false,
    /// true.
    /// </summary>
    private async Task ImportItemsHandler(bool parameter, CancellationToken cancellationToken)
    {
      try
      {
        _referenceCounter = 0;
        var updateBusyTextDefault = string.Format(Resources.Text_MonOpcUaImportViewModel_BrowsingItemsReceived, _referenceCounter);
        SetBusy(true, updateBusyTextDefault, true);
        // Uses the tree's SelectedItems, not the CurrentItem that drives can-execute. The query is
        // deferred, so it is enumerated inside ImportItems on the background thread.
        var selected = ObjectTree.SelectedItems.Select(x => x.UnknownModel).OfType<IMonLazyTreeItemModelBase>();

        IEnumerable<MonOpcUaCsvImportItemModel> Import()
        {
          var result = Model.ImportItems(selected, cancellationToken, parameter, !parameter, BrowseCallback);
          return result;
        }

        // If the token is already cancelled, StartNew returns a cancelled task, and awaiting it
        // throws the OperationCanceledException caught below.
        var items = await Task.Factory.StartNew(Import, cancellationToken);
        // Items are added only after the whole import completes; a cancelled or failed run adds
        // nothing.
        ImportCollection.Model.AddItems(items);
      }
      catch (OperationCanceledException)
      {
        // Cancellation ends quietly without a message; the finally block still clears the busy
        // state.
        return;
      }
      catch (Exception e)
      {
        var message = MonMessageBoxViewModel.Show(string.Format(Resources.Error_MonOpcUaImportViewModel_FailedToImportOpcUaVariables, e.Message), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
        await MonInteractions.ShowMessageBox.Handle(message);
      }
      finally
      {
        SetBusy(false, string.Empty);
      }
    }

    /// <summary>
    /// Enabled for any loaded node, roots and folders included, as long as the current item is not
    /// a loader placeholder and the model is connected.
    /// </summary>
    private IObservable<bool> ImportBranchCanExecute()
    {
      return this.WhenAnyValue(x => x.ObjectTree.CurrentItem, x => x.Model.IsConnected,
        (item, isConnected) =>
        {
          if (item?.UnknownModel is IMonLazyTreeItemModelBase lazy &&
              !lazy.IsLoader &&
              isConnected)
          {
            return true;
          }

          return false;
        })
        .ObserveOn(RxApp.MainThreadScheduler);
    }

    public ReactiveCommand<Unit, Unit> ImportBranchCommand
    {
      get => this._importBranchCommand;
      private set => this.RaiseAndSetIfChanged(ref this._importBranchCommand, value);
    }

    /// <summary>
    /// Stricter than the branch check: the current node must carry a non-organizing
    /// MonOpcUaItemHandle, which rules out the NodeId roots and all folders.
    /// </summary>
    private IObservable<bool> ImportItemCanExecute()
    {
      return this.WhenAnyValue(x => x.ObjectTree.CurrentItem, x => x.Model.IsConnected,
        (item, isConnected) =>
        {
          if (
            item?.UnknownModel is IMonLazyTreeItemModelBase lazy &&
            lazy.UnknownHandle is MonOpcUaItemHandle opcHandle &&
            !opcHandle.IsOrganizing &&
            isConnected
            )
          {
            return true;
          }

          return false;
        })
        .ObserveOn(RxApp.MainThreadScheduler);
    }

    public ICommand ImportItemCommand
    {
      get => this._importItemCommand;
      private set => this.RaiseAndSetIfChanged(ref this._importItemCommand, value);
    }

    public ReactiveCommand<Unit, Unit> CancelImportCommand
    {
      get => this._cancelImportCommand;
      private set => this.RaiseAndSetIfChanged(ref this._cancelImportCommand, value);
    }

    /// <summary>
    /// A current item that is not a lazy tree item view model does nothing. Otherwise the node is
    /// expanded first, and its children are then fetched again through DoLazyLoading.
    /// </summary>
    private async Task RefreshHandler()
    {
      var model = this.ObjectTree.CurrentItem as IMonLazyTreeItemViewModel;
      if (model is null)
      {
        return;
      }

      if(!model.IsExpanded)
      {
        model.IsExpanded = true;
      }

      await model.DoLazyLoading();
    }

    /// <summary>
    /// Uses the same condition as ImportBranchCanExecute.
    /// </summary>
    private IObservable<bool> RefreshCanExecute()
    {
      return this.WhenAnyValue(x => x.ObjectTree.CurrentItem, x => x.Model.IsConnected,
        (item, isConnected) =>
        {
          if (item?.UnknownModel is IMonLazyTreeItemModelBase lazy &&
              !lazy.IsLoader &&
              isConnected)
          {
            return true;
          }

          return false;
        })
        .ObserveOn(RxApp.MainThreadScheduler);
    }

    public ICommand RefreshCommand
    {
      get => this._refreshCommand;
      private set => this.RaiseAndSetIfChanged(ref this._refreshCommand, value);
    }

    /// <summary>
    /// An empty collection shows a message and returns before any dialog opens, and cancelling the
    /// save dialog also returns without setting the busy state.
    /// </summary>
    private async Task SaveToCsvHandler()
    {
      if (this.ImportCollection.SourceItems.Count == 0)
      {
        var noItemsMessage = MonMessageBoxViewModel.Show("No items to import", MonBrandingUtils.FULL_APPLICATION_NAME);

        await MonInteractions.ShowMessageBox.Handle(noItemsMessage);
        return;
      }

      var defaultFileName = MonAdminUtils.GetDefaultFileName("opc_ua_vars");
      var svm = new MonOpenSaveDialogViewModel
      {
        Mode = MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.SaveFile,
        Filters = MonAdminUtils.GetCsvFileFilter(),
        InitialFileName = defaultFileName
      };

      if (await MonInteractions.ShowOpenSaveDialog.Handle(svm) != MonMessageBoxResult.OK)
      {
        return;
      }

      try
      {
        SetBusy(true, Resources.Text_MonOpcUaImportViewModel_SavingDataToFile);
        // Unwrap makes the await cover the whole asynchronous save, not just the start of its
        // inner task, so save errors reach the catch below. Only the first chosen file name is
        // used.
        await Task.Factory.StartNew(() => ImportCollection.Model.SaveToCsvAsync(svm.FileNames[0], this.Model.DeviceGroup, this.Model.DeviceName)).Unwrap();
      }
      catch (Exception e)
      {
        var message = MonMessageBoxViewModel.Show(string.Format(Resources.Error_MonOpcUaImportViewModel_FailedToSaveDataToFile, e.Message), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
        await MonInteractions.ShowMessageBox.Handle(message);
      }
      finally
      {
        SetBusy(false, string.Empty);
      }
    }

    public ICommand SaveToCsvCommand
    {
      get => this._saveToCsvCommand;
      private set => this.RaiseAndSetIfChanged(ref this._saveToCsvCommand, value);
    }

    /// <summary>
    /// Asks for a PFX file and then a password; cancelling either dialog leaves the model
    /// unchanged.
    /// </summary>
    private async Task LoadCertificateHandle()
    {
      var svm = new MonOpenSaveDialogViewModel
      {
        Filters = MonAdminUtils.GetPfxFileFilters(),
        Mode = MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.OpenFile
      };

      if (await MonInteractions.ShowOpenSaveDialog.Handle(svm) != MonMessageBoxResult.OK)
      {
        return;
      }

      var passwordModel = MonMessageBoxViewModel.InputPassword(Resources.Text_PropertyViewerSsl_PleaseEnterCertificatePassword, MonBrandingUtils.FULL_APPLICATION_NAME);
      if (await MonInteractions.ShowMessageBox.Handle(passwordModel) != MonMessageBoxResult.OK)
      {
        return;
      }

      try
      {
        // The certificate is built before any model property is assigned, so a wrong password or
        // bad file leaves the previous SslFile and SslPassword in place. Exportable allows the
        // private key to be exported later.
        this.Model.ClientSsl = new X509Certificate2(svm.FileNames[0], passwordModel.Password, X509KeyStorageFlags.Exportable);
        this.Model.SslFile = svm.FileNames[0];
        this.Model.SslPassword = passwordModel.Password;
      }
      catch (Exception e)
      {
        var message = MonMessageBoxViewModel.Show(string.Format(Resources.Error_ImportServerCertificateHandler_Failed_to_import_server_certificate, e.Message), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
        await MonInteractions.ShowMessageBox.Handle(message);
      }
    }

    public ICommand LoadCertificateCommand
    {
      get => this._loadCertificateCommand;
      private set => this.RaiseAndSetIfChanged(ref this._loadCertificateCommand, value);
    }

    /// <summary>
    /// Clears the loaded certificate and its path; SslPassword is not touched here.
    /// </summary>
    private void ResetCertificateHandler()
    {
      this.Model.ClientSsl = null;
      this.Model.SslFile = null;
    }

    public ICommand ResetCertificateCommand
    {
      get => this._resetCertificateCommand;
      private set => this.RaiseAndSetIfChanged(ref this._resetCertificateCommand, value);
    }

    /// <summary>
    /// Cancelling the dialog keeps the current password.
    /// </summary>
    private async Task SetPasswordHandler()
    {
      var passwordModel = MonMessageBoxViewModel.InputPassword(Resources.Text_PasswordEditor_PleaseEnterPassword, MonBrandingUtils.FULL_APPLICATION_NAME);
      if (await MonInteractions.ShowMessageBox.Handle(passwordModel) != MonMessageBoxResult.OK)
      {
        return;
      }

      this.Model.Password = passwordModel.Password;
    }

    public ICommand SetPasswordCommand
    {
      get => this._setPasswordCommand;
      private set => this.RaiseAndSetIfChanged(ref this._setPasswordCommand, value);
    }

    /// <summary>
    /// Sets the three overlay properties together. ShowCancellationButton defaults to false, and
    /// only ImportItemsHandler passes true.
    /// </summary>
    public void SetBusy(bool state, string text, bool showCancellationButton = false)
    {
      IsBusy = state;
      BusyText = text;
      ShowCancellationButton = showCancellationButton;
    }

    public bool IsBusy
    {
      get => this._isBusy;
      set => this.RaiseAndSetIfChanged(ref this._isBusy, value);
    }

    public string BusyText
    {
      get => this._busyText;
      set => this.RaiseAndSetIfChanged(ref this._busyText, value);
    }

    public bool ShowCancellationButton
    {
      get => this._showCancellationButton;
      set => this.RaiseAndSetIfChanged(ref this._showCancellationButton, value);
    }

    /// <summary>
    /// Null until the first successful connect; each later connect replaces it with a new tree.
    /// </summary>
    public MonLazyTreeViewModel<MonFakeModel> ObjectTree
    {
      get => this._objectTree;
      private set => this.RaiseAndSetIfChanged(ref this._objectTree, value);
    }

    public MonOpcUaImportCollectionViewModel ImportCollection
    {
      get => this._importCollection;
      private set => this.RaiseAndSetIfChanged(ref this._importCollection, value);
    }
  }
}
