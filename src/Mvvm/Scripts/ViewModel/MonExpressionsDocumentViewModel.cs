/*
 * Runs the expressions document: it sets up a property viewer that follows the current item of
 * whichever collection is selected, builds the toolbar, and polls live values while monitoring.
 * The toolbar's group buttons get their commands from the selected tree item through reactive
 * streams. When that item lacks the needed interface, they fall back to a blocked command.
 * InitializeCore creates the viewer that DataLoadHandler later refreshes. Each monitoring cycle
 * sends one batched read for every monitored expression and writes the results back onto their
 * item view models by position.
 */
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Client;
using Briretec.Mos.Core.Interaction;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel
{
  public class MonExpressionsDocumentViewModel : MonMonitoringDocumentViewModel<MonExpressionGroupTreeViewModel, MonScriptManager>
  {

    /// <summary>
    /// Backing field for PropertyViewer, assigned only in InitializeCore.
    /// </summary>
    private MonExpressionPropertyViewerViewModel _propertyViewer;

    protected override void InitializeCore(MonScriptManager model)
    {

      base.InitializeCore(model);

      PropertyViewer = new MonExpressionPropertyViewerViewModel(Model.Context);

      // Switch keeps only the subscription to the latest collection, so the viewer tracks
      // CurrentItem of the collection now shown and drops the previous one.
      IObservable<IMonCollectionItemViewModelBase> collectionItemObservable =
        GenerateCollectionObservable().
        Select(
          x =>
          {
            // With no collection, a single null item is pushed so the viewer clears instead of
            // keeping the old item.
            if (x == null)
            {
              return Observable.Return<IMonCollectionItemViewModelBase>(null);
            }

            return
              x.WhenAnyValue(y => y.CurrentItem);
          }).
        Switch();

      PropertyViewer.Initialize(collectionItemObservable);

      // Editors are built for the MonExpression type here, and DataLoadHandler rebuilds them after
      // each data load.
      PropertyViewer.BuildEditors(typeof(MonExpression));
    }

    protected override MonExpressionGroupTreeViewModel CreateTreeViewModel()
    {
      return new MonExpressionGroupTreeViewModel(this);
    }

    public override void DataLoadHandler(MonClientDataLoadedEventArgs args)
    {
      base.DataLoadHandler(args);
      // The null check skips the rebuild if data arrives before InitializeCore has created the
      // viewer.
      PropertyViewer?.RebuildEditors();
    }

    protected override void FillToolbar(IList<IMonToolbarElementViewModel<object>> toolbar)
    {

      base.FillToolbar(toolbar);

      #region -------------- Group commands -------------------------------

      MonToolbarButtonViewModel newGroup = new MonToolbarButtonViewModel
      {
        Title = Properties.Resources.Text_Button_NewGroup,
        Icon = MonAdminConstants.IconFolder16,
        ActionIcon = MonAdminConstants.IconAddAction16
      };
      newGroup.SetBound(this);

      newGroup.Initialize(
        GenerateCreateNodeCommandObservable());

      toolbar.Add(newGroup);


      // The CSV export and group action streams below follow the same pattern. Each selected tree
      // item is tested for the interface that carries the command, and items without it map to
      // MonAdminUtils.BlockedCommand, so the button never keeps the previous item's command.
      IObservable<System.Windows.Input.ICommand> _ImportCsvCommandObservable =
        GenerateTreeItemObservable().
        Select(
          x =>
          {
            if (x is IMonCsvTreeItemViewModel<object, IMonExpressionGroup> csvGroupItem)
            {
              return csvGroupItem.WhenAnyValue(y => y.ImportCsvCommand);
            }
            return Observable.Return(MonAdminUtils.BlockedCommand);
          }).
        Switch();

      MonToolbarButtonViewModel ImportCsvExpression = new MonToolbarButtonViewModel
      {
        Title = Properties.Resources.Text_Button_ImportCsv,
        Icon = MonAdminConstants.IconFolder16,
        ActionIcon = MonAdminConstants.IconImportAction16
      };
      ImportCsvExpression.SetBound(this);
      ImportCsvExpression.Initialize(_ImportCsvCommandObservable);

      toolbar.Add(ImportCsvExpression);

      IObservable<System.Windows.Input.ICommand> _ExportCsvCommandObservable =
        GenerateTreeItemObservable().
        Select(
          x =>
          {
            if (x is IMonCsvTreeItemViewModel<object, IMonExpressionGroup> csvGroupItem)
            {
              return csvGroupItem.WhenAnyValue(y => y.ExportCsvCommand);
            }
            return Observable.Return(MonAdminUtils.BlockedCommand);
          }).
        Switch();

      MonToolbarButtonViewModel ExportCsvExpression = new MonToolbarButtonViewModel
      {
        Title = Properties.Resources.Text_Button_ExportCsv,
        Icon = MonAdminConstants.IconFolder16,
        ActionIcon = MonAdminConstants.IconExportAction16
      };
      ExportCsvExpression.SetBound(this);
      ExportCsvExpression.Initialize(_ExportCsvCommandObservable);

      toolbar.Add(ExportCsvExpression);

      IObservable<System.Windows.Input.ICommand> _GroupActionCommandObservable =
        GenerateTreeItemObservable().
        Select(
          x =>
          {
            if (x is IMonGroupActionTreeItemViewModel<object, IMonExpressionGroup> groupItem)
            {
              return groupItem.WhenAnyValue(y => y.GroupActionCommand);
            }
            return Observable.Return(MonAdminUtils.BlockedCommand);
          }).
        Switch();

      MonToolbarButtonViewModel groupAction = new MonToolbarButtonViewModel
      {
        Title = Properties.Resources.Text_Button_GroupAction,
        Icon = MonAdminConstants.IconFolder16,
        ActionIcon = MonAdminConstants.IconGroupActionAction16
      };
      groupAction.SetBound(this);
      groupAction.Initialize(_GroupActionCommandObservable);

      toolbar.Add(groupAction);

      #endregion --------------------------------------------------------------

      #region -------------- Monexpression commands -----------------------------

      MonToolbarButtonViewModel goOnline = new MonToolbarButtonViewModel
      {
        Title = Properties.Resources.Text_Button_GoOnline,
        Icon = MonAdminConstants.IconGoOnline16,
        IsCheckedNotifier = this.WhenAnyValue(x => x.IsMonitoring)
      };
      goOnline.SetBound(this);

      // MonitoringCommand does not depend on the selection, so a one-value stream is enough.
      goOnline.Initialize(
        Observable.Return(MonitoringCommand));

      toolbar.Add(goOnline);

      MonToolbarButtonViewModel newExpression = new MonToolbarButtonViewModel
      {
        Title = Properties.Resources.Resources_Text_Button_NewExpression,
        Icon = MonAdminConstants.IconExpression16
      };
      newExpression.SetBound(this);

      newExpression.Initialize(
        GenerateCreateCollectionItemObservable());

      toolbar.Add(newExpression);


      MonToolbarTextFieldViewModel<IMonContextDocumentViewModel<IMonTrackingObject>, string> filterBox =
        new MonToolbarTextFieldViewModel<IMonContextDocumentViewModel<IMonTrackingObject>, string>
        {
          Watermark = Properties.Resources.Text_Button_ExpressionSearchHint,
          Target = this
        };

      // The descriptor routes text typed in the box to the document's SearchText property.
      MonBindToDescriptor<IMonContextDocumentViewModel<IMonTrackingObject>, string> filterBindTarget =
        new MonBindToDescriptor<IMonContextDocumentViewModel<IMonTrackingObject>, string>(
          x => x.SearchText);

      filterBox.SetBound(this);
      filterBox.Initialize(filterBindTarget);

      toolbar.Add(filterBox);



      #endregion -----------------------------------------------------------------

    }

    protected override async Task DoMonitoringCycle(
      MonAdminClient client,
      MonConnectionData connectionData,
      CancellationToken cancellationToken)
    {

      // Request paths are built in the same order as elements, which lets the results be matched
      // back by index.
      IList<MonExpressionItemViewModel> elements = GetMonitoringElements<MonExpressionItemViewModel>();

      MonReadValueRequest readValueRequest =
        new MonReadValueRequest(
          elements.Select(
            x =>
              MonPathUtils.GetObjectWeakPath(x.Model)).
            ToArray());

      MonReadValueResponse response =
        await MonServerProxy.ReadValueAsync(
          readValueRequest,
          connectionData,
          client.ClientVersion,
          client.SocketHandler,
          cancellationToken);

      // Example: with elements [A, B], response.Values[0] updates A and Values[1] updates B, so
      // the response must hold at least as many values as there were elements.
      for (int i = 0; i < elements.Count; ++i)
      {
        MonExpressionItemViewModel element = elements[i];
        MonReadValueResult result = response.Values[i];

        element.ActualValue = result.ActualValue;
        element.ActualStatus = result.Status;
        element.LastUpdateTime = result.UtcTime;
      }

      return;
    }

    public MonExpressionPropertyViewerViewModel PropertyViewer
    {
      get { return _propertyViewer; }
      // RaiseAndSetIfChanged notifies only when the new viewer differs from the current one.
      private set { this.RaiseAndSetIfChanged(ref _propertyViewer, value); }
    }


  }
}
