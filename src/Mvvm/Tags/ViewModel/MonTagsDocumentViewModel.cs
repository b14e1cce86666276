/*
 * A tag document view model. It builds the tag group tree and fills the toolbar with buttons whose
 * commands follow the tree selection. It also ties a property viewer to the current collection
 * item. During monitoring, each cycle sends one read request to the server for every monitored tag
 * item and copies each result back to its item by position. InitializeCore runs the base
 * initialization before it creates the property viewer. FillToolbar appends its buttons after the
 * ones the base class adds.
 */
using Avalonia;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Client;
using Briretec.Mos.Core.DataSources;
using Briretec.Mos.Core.Interaction;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.Utils;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;


namespace Briretec.Mos.Administrator.Mvvm.Tags.ViewModel
{
    public class MonTagsDocumentViewModel : MonMonitoringDocumentViewModel<MonTagGroupTreeViewModel, MonTagManager>
    {
        #region Overrides

        /// <summary>
        /// The tree receives this document, so the tree can reach back to it.
        /// </summary>
        protected override MonTagGroupTreeViewModel CreateTreeViewModel()
        {
            return new MonTagGroupTreeViewModel(this);
        }

        protected override void FillToolbar(IList<IMonToolbarElementViewModel<Object>> toolbar)
        {
            // The buttons below are added after the base class's own toolbar elements.
            base.FillToolbar(toolbar);

            // Создание группы.
            MonToolbarButtonViewModel createGroup = new MonToolbarButtonViewModel
            {
                Title = Resources.Text_Button_NewGroup,
                Icon = MonAdminConstants.IconFolder16,
                ActionIcon = MonAdminConstants.IconAddAction16
            };
            createGroup.SetBound(this);
            createGroup.Initialize(GenerateCreateNodeCommandObservable());
            toolbar.Add(createGroup);

            // When the selected tree item changes, Select maps it to a stream of its
            // ImportCsvCommand. Switch then drops the previous item's stream, so the button only
            // reflects the current item. Items that are not CSV tree items give the blocked
            // command instead.
            IObservable<ICommand> toolbarCsvImportObservable =
                GenerateTreeItemObservable()
                    .Select(x =>
                    {
                        if (x is IMonCsvTreeItemViewModel<object, IMonTagGroup> mon)
                        {
                            return mon.WhenAnyValue(y => y.ImportCsvCommand);
                        }

                        return Observable.Return(MonAdminUtils.BlockedCommand);
                    })
                    .Switch();

            MonToolbarButtonViewModel csvImport = new MonToolbarButtonViewModel
            {
                Title = Resources.Text_Button_ImportCsv,
                Icon = MonAdminConstants.IconFolder16,
                ActionIcon = MonAdminConstants.IconImportAction16
            };
            csvImport.SetBound(this);
            csvImport.Initialize(toolbarCsvImportObservable);
            toolbar.Add(csvImport);

            // This is the same selection-following pattern as import, but it tracks
            // ExportCsvCommand.
            IObservable<ICommand> toolbarCsvExportObservable =
                GenerateTreeItemObservable()
                    .Select(x =>
                    {
                        if (x is IMonCsvTreeItemViewModel<object, IMonTagGroup> mon)
                        {
                            return mon.WhenAnyValue(y => y.ExportCsvCommand);
                        }

                        return Observable.Return(MonAdminUtils.BlockedCommand);
                    })
                    .Switch();

            MonToolbarButtonViewModel csvExport = new MonToolbarButtonViewModel
            {
                Title = Resources.Text_Button_ExportCsv,
                Icon = MonAdminConstants.IconFolder16,
                ActionIcon = MonAdminConstants.IconExportAction16
            };
            csvExport.SetBound(this);
            csvExport.Initialize(toolbarCsvExportObservable);
            toolbar.Add(csvExport);

            // Обозреватель действий с группой.
            IObservable<ICommand> toolbarGroupActionsObservable =
                GenerateTreeItemObservable()
                    .Select(x =>
                    {
                        // Only tree items that support group actions provide a real command. Every
                        // other selection, including items without this interface, gets the
                        // blocked command.
                        if (x is IMonGroupActionTreeItemViewModel<object, IMonTagGroup> mon)
                        {
                            return mon.WhenAnyValue(y => y.GroupActionCommand);
                        }

                        return Observable.Return(MonAdminUtils.BlockedCommand);
                    })
                    .Switch();

            MonToolbarButtonViewModel groupActions = new MonToolbarButtonViewModel
            {
                Title = Resources.Text_Button_GroupAction,
                Icon = MonAdminConstants.IconFolder16,
                ActionIcon = MonAdminConstants.IconGroupActionAction16
            };
            groupActions.SetBound(this);
            groupActions.Initialize(toolbarGroupActionsObservable);
            toolbar.Add(groupActions);

            // Переход в мониторинг.
            MonToolbarButtonViewModel monitoring = new MonToolbarButtonViewModel
            {
                Title = Resources.Text_Button_GoOnline,
                Icon = MonAdminConstants.IconGoOnline16,
                IsCheckedNotifier = this.WhenAnyValue(x => x.IsMonitoring)
            };
            monitoring.SetBound(this);
            // The monitoring command never changes, so a single-value observable is enough. The
            // check state follows IsMonitoring through IsCheckedNotifier instead.
            monitoring.Initialize(Observable.Return(MonitoringCommand));
            toolbar.Add(monitoring);

            // Создание тега.
            MonToolbarButtonViewModel createTag = new MonToolbarButtonViewModel
            {
                Title = Resources.Text_Button_NewTag,
                Icon = MonAdminConstants.IconTag16
            };
            createTag.SetBound(this);
            createTag.Initialize(GenerateCreateCollectionItemObservable());
            toolbar.Add(createTag);

            // Поиск.
            MonToolbarTextFieldViewModel<IMonContextDocumentViewModel<IMonTrackingObject>, string> search =
                new MonToolbarTextFieldViewModel<IMonContextDocumentViewModel<IMonTrackingObject>, string>
                {
                    Watermark = Resources.Text_Button_TagSearchHint,
                    Target = this
                };
            // The descriptor binds the text field to the document's SearchText, so typing in the
            // field sets the search text of this document.
            MonBindToDescriptor<IMonContextDocumentViewModel<IMonTrackingObject>, string> bindToDescriptor =
                new MonBindToDescriptor<IMonContextDocumentViewModel<IMonTrackingObject>, string>(x => x.SearchText);
            search.SetBound(this);
            search.Initialize(bindToDescriptor);
            toolbar.Add(search);
        }

        protected override void InitializeCore(MonTagManager model)
        {
            base.InitializeCore(model);

            PropertyViewer = new MonTagPropertyViewerViewModel();
            // When there is no collection, the viewer receives null and has no item to show.
            // Otherwise it follows that collection's CurrentItem. Switch moves to the new
            // collection's CurrentItem whenever the collection itself is replaced.
            IObservable<IMonCollectionItemViewModelBase> propertyViewerCollectionObservable =
                GenerateCollectionObservable()
                    .Select(x =>
                    {
                        if (x == null)
                        {
                            return Observable.Return<IMonCollectionItemViewModelBase>(null);
                        }

                        return x.WhenAnyValue(y => y.CurrentItem);
                    })
                    .Switch();
            PropertyViewer.Initialize(propertyViewerCollectionObservable);
            // Editors are built from the MonTag type, so the viewer is set up for tag properties.
            PropertyViewer.BuildEditors(typeof(MonTag));
        }

        protected override async Task DoMonitoringCycle(MonAdminClient client, MonConnectionData connectionData, CancellationToken cancellationToken)
        {
            // The element list is taken once. The request paths are built from it in the same
            // order, so each index refers to the same tag on both sides.
            IList<MonTagItemViewModel> monitoringElements = GetMonitoringElements<MonTagItemViewModel>();
            MonReadValueRequest messages = new MonReadValueRequest(monitoringElements
                .Select(x => x.Model.GetObjectWeakPath())
                .ToArray());

            // A single request carries the paths of all monitored tags.
            MonReadValueResponse readValueResponse = await MonServerProxy.ReadValueAsync(messages, connectionData, client.ClientVersion,
                client.SocketHandler, cancellationToken);

            // Results are matched by index, so Values must list one result per requested path in
            // request order. For example, with monitored tags A, B and C, the paths are sent as
            // [A, B, C] and Values[1] is written to B.
            for (int i = 0; i < monitoringElements.Count; i++)
            {
                MonTagItemViewModel element = monitoringElements[i];
                MonReadValueResult readValueResult = readValueResponse.Values[i];

                // The server's actual value becomes ActualValue, its source value becomes
                // RawValue, and its UTC time becomes LastUpdateTime.
                element.ActualValue = readValueResult.ActualValue;
                element.RawValue = readValueResult.SourceValue;
                element.ActualStatus = readValueResult.Status;
                element.LastUpdateTime = readValueResult.UtcTime;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter raises a change notification, so views bound to PropertyViewer pick up the
        /// instance created in InitializeCore.
        /// </summary>
        private MonTagPropertyViewerViewModel _propertyViewer;
        public MonTagPropertyViewerViewModel PropertyViewer
        {
            get => _propertyViewer;
            private set => this.RaiseAndSetIfChanged(ref _propertyViewer, value);
        }


        #endregion
    }
}
