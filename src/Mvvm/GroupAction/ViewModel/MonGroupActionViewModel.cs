/*
 * Editor view model for running a group action described by a settings model. Initialization
 * creates three commands, finds the context from the bound context document and sets up a property
 * viewer with that context. Each command handler works only for one settings subtype and edits one
 * of its fields through a selector or editor dialog. Completing deep-copies the settings through
 * JSON and passes the copy to the matching bound group, then reports the outcome in a message box.
 * Dispose releases the commands and the property viewer.
 */
using Briretec.Mos.Core;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Stores;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Editor.ViewModel;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ValueConverter.Model;
using Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Common.Infrastructure.Errors;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Briretec.Mos.Administrator.Mvvm.GroupAction.ViewModel
{
    public class MonGroupActionViewModel<TModel> : MonEditorTemplateViewModel<IMonViewModelBase, TModel>, IMonGroupActionViewModel<TModel> where TModel : MonGroupActionSettingsBase
    {
        #region Commands
        /// <summary>
        /// Command fields stay null until InitializeCore runs, which is why Dispose checks them.
        /// </summary>
        private ICommand _selectDeviceCommand;
        private ICommand _editConverterCommand;
        private ICommand _selectDataStoreCommand;
        #endregion Commands


        #region Fields
        /// <summary>
        /// Context of the bound document's model, used as the root for the device and data store
        /// selectors.
        /// </summary>
        private IMonContext _context;
        private MonGroupActionPropertyViewerViewModel _propertyViewer;
        #endregion Fields


        #region Constructors
        public MonGroupActionViewModel()
        {
        }
        #endregion Constructors


        #region Properties
        public ICommand SelectDeviceCommand
        {
            get => _selectDeviceCommand;
            private set => this.RaiseAndSetIfChanged(ref _selectDeviceCommand, value);
        }

        public ICommand EditConverterCommand
        {
            get => _editConverterCommand;
            private set => this.RaiseAndSetIfChanged(ref _editConverterCommand, value);
        }

        public ICommand SelectDataStoreCommand
        {
            get => _selectDataStoreCommand;
            private set => this.RaiseAndSetIfChanged(ref _selectDataStoreCommand, value);
        }

        public MonGroupActionPropertyViewerViewModel PropertyViewer
        {
            get => _propertyViewer;
            private set => this.RaiseAndSetIfChanged(ref _propertyViewer, value);
        }
        #endregion Properties


        #region Methods
        #region IMonGroupActionViewModel
        /// <summary>
        /// The null checks let Dispose run safely on an instance that was never initialized.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (SelectDeviceCommand != null)
                MonAdminUtils.DisposeCommand(SelectDeviceCommand);
            if (EditConverterCommand != null)
                MonAdminUtils.DisposeCommand(EditConverterCommand);
            if (SelectDataStoreCommand != null)
                MonAdminUtils.DisposeCommand(SelectDataStoreCommand);

            PropertyViewer?.Dispose();
        }
        #endregion IMonGroupActionViewModel

        #region MonEditorTemplateViewModel overrides
        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);
            // Every can-execute observable returns true, so all three commands stay enabled
            // whatever the settings subtype; each handler then rejects models it does not handle.
            SelectDeviceCommand = ReactiveUI.ReactiveCommand.CreateFromTask(async () => await SelectDeviceHandler(), SelectDeviceCanExecute());
            EditConverterCommand = ReactiveUI.ReactiveCommand.CreateFromTask(async () => await EditConverterHandler(), EditConverterCanExecute());
            SelectDataStoreCommand = ReactiveUI.ReactiveCommand.CreateFromTask(async () => await SelectDataStoreHandler(), SelectDataStoreCanExecute());


            // The bound document's model must implement IMonContextDependent; otherwise
            // initialization stops with an exception and the property viewer is not created.
            Object obj = this.FindBound<IMonContextDocumentViewModel<IMonTrackingObject>>().Model;
            IMonContextDependent ctx = obj as IMonContextDependent;

            if (ctx == null)
                throw new SomethingWentWrongException("Failed to get context");
            _context = ctx.Context;

            // The viewer receives the context and an observable that emits this view model once.
            PropertyViewer = new MonGroupActionPropertyViewerViewModel(_context);
            PropertyViewer.Initialize(Observable.Return(this));

            // The complete and cancel buttons are relabelled as run and close for this dialog.
            CompleteButtonText = Resources.Text_Button_Run;
            CancelButtonText = Resources.Text_Button_Close;
        }
        #endregion MonEditorTemplateViewModel overrides

        #region Complete handler

        /// <summary>
        /// Returns false on every path that does not throw, including after a successful run.
        /// </summary>
        protected override async Task<bool> CompleteHandler()
        {
            // Settings that cannot be performed only show a warning; nothing is copied or run.
            if (!Model.CanPerform())
            {
                MonMessageBoxViewModel MBVM = MonMessageBoxViewModel.Show(Resources.Text_GroupAction_PleaseSelectOneOrMoreParameters, MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Exclamation);
                await MonInteractions.ShowMessageBox.Handle(MBVM);
                return false;
            }

            // A JSON round trip with the same default settings produces a copy detached from the
            // edited model; the type tests below rely on these settings restoring the concrete
            // settings type.
            var tempModel = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(Model, MonJsonUtils.CreateDefaultSettings()), MonJsonUtils.CreateDefaultSettings());

            // Each settings type is sent to the group of the matching kind found among the bound
            // view models.
            if (tempModel is MonTagGroupActionSettings groupActionSettings2)
            {
                var tagGroup = this.FindBound<IMonKnownViewModel<IMonTagGroup>>().Model;
                tagGroup.PerformAction(groupActionSettings2);
            }
            else if (tempModel is MonTimeSeriesGroupActionSettings timeSeriesGroupActionSettings)
            {
                var timeSeriesGroup = this.FindBound<IMonKnownViewModel<IMonTimeSeriesGroup>>().Model;
                timeSeriesGroup.PerformAction(timeSeriesGroupActionSettings);
            }
            else if (tempModel is MonExpressionGroupActionSettings expressionGroupActionSettings)
            {
                var expressionGroup = this.FindBound<IMonKnownViewModel<IMonExpressionGroup>>().Model;
                expressionGroup.PerformAction(expressionGroupActionSettings);
            }
            else
            {
                // Settings of any other type, or a copy whose type was not restored, end here.
                throw new SomethingWentWrongException("Unexpected group action model");
            }
            // The completion message is shown only after the group's PerformAction call has
            // returned.
            MonMessageBoxViewModel MBVM1 = MonMessageBoxViewModel.Show(Resources.Text_GroupAction_GroupActionDone, MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Asterisk);
            await MonInteractions.ShowMessageBox.Handle(MBVM1);
            return false;
        }
        #endregion Complete handler

        /// <summary>
        /// Only tag group settings carry a device path; any other model type throws here.
        /// </summary>
        private async Task SelectDeviceHandler()
        {
            var dataItem = Model;
            MonTagGroupActionSettings MODEL = dataItem as MonTagGroupActionSettings;
            if (MODEL == null)
            {
                throw new SomethingWentWrongException("Unexpected group action model");
            }

            MonSelectionResult<IMonDeviceBase> result =
                await MonContextObjectSelectionTreeViewModel.ShowDeviceSelector(_context, MODEL.DevicePath);

            // Any result other than Ok leaves DevicePath unchanged.
            if (result.Result == MonEditorDialogResult.Ok)
            {
                MODEL.DevicePath = MonPathUtils.GetObjectPath(result.Selection);
            }
        }

        private IObservable<bool> SelectDeviceCanExecute() => Observable.Return(true);

        /// <summary>
        /// Works only for converter settings, whose converter prototype is edited in a dialog.
        /// </summary>
        private async Task EditConverterHandler()
        {
            var dataItem = Model;
            MonConverterGroupActionSettings MODEL = dataItem as MonConverterGroupActionSettings;
            if (MODEL == null)
            {
                throw new SomethingWentWrongException("Unexpected group action model");
            }

            // The editor view model is disposed after the dialog, so its Result is read inside the
            // using block.
            using (var vm = new MonConverterEditorViewModel())
            {
                var model = new MonConverterEditorModel(MODEL.ConverterPrototype, null);
                vm.Initialize(model);

                var result = await MonInteractions.ShowConverterEditorDialog.Handle(vm);
                // The prototype is replaced only when the dialog returns Ok.
                if (result == MonEditorDialogResult.Ok)
                {
                    MODEL.ConverterPrototype = vm.Result;
                }
            }
        }

        private IObservable<bool> EditConverterCanExecute() => Observable.Return(true);

        /// <summary>
        /// Only time series settings carry a store provider path; other model types throw here.
        /// </summary>
        private async Task SelectDataStoreHandler()
        {
            var dataItem = Model;
            MonTimeSeriesGroupActionSettings MODEL = dataItem as MonTimeSeriesGroupActionSettings;
            if (MODEL == null)
            {
                throw new SomethingWentWrongException("Unexpected group action model");
            }
            MonSelectionResult<IMonStoreProvider> result =
                await MonContextObjectSelectionTreeViewModel.ShowDataStoreSelector(_context, MODEL.StoreProviderPath);

            // Any result other than Ok leaves StoreProviderPath unchanged.
            if (result.Result == MonEditorDialogResult.Ok)
            {
                MODEL.StoreProviderPath = MonPathUtils.GetObjectPath(result.Selection);
            }
        }

        private IObservable<bool> SelectDataStoreCanExecute() => Observable.Return(true);
        #endregion Methods
    }
}
