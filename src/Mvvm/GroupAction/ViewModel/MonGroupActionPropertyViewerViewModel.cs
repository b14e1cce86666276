/*
 * Adapts the generic property viewer to group action settings, where each setting is only applied
 * when its matching Modify flag is set. GeneratePageMarkup first lays out each page's grid.
 * GeneratePropertyEditor then lets the base class build the standard controls and either adjusts
 * their top margin or appends a custom row made by one of the Create helpers. GetStandardEnabler
 * and the helpers tie each editor's enabled state to the Modify flag on the selected settings
 * model. The helpers resolve device, store, converter and module references through the injected
 * context and observe SelectedObject to pick up selection commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Triggers.Model;
using Briretec.Mos.Administrator.Mvvm.Triggers.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ClientAccess.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ReferenceList.Model;
using Briretec.Mos.Administrator.Mvvm.ReferenceList.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Core;
using Briretec.Mos.Core.Converters;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Stores;

namespace Briretec.Mos.Administrator.Mvvm.GroupAction.ViewModel
{
    /// <summary>
    /// Provides a model-view-viewmodel adapter for the property viewer and group actions.
    /// </summary>
    public class MonGroupActionPropertyViewerViewModel : MonPropertyViewerViewModel
    {
        /// <summary>
        /// Zero top margin, given only to a checkbox that is the first editor on the page
        /// (editorCount of 0).
        /// </summary>
        private static readonly Thickness FirstMargin = new Thickness(0);

        /// <summary>
        /// Sixteen units of top spacing, used for checkboxes outside the tight-spacing list that
        /// are not the first editor, so they sit further from the control above than SmallMargin
        /// would place them.
        /// </summary>
        private static readonly Thickness LargeMargin = new Thickness(0, 16, 0, 0);

        /// <summary>
        /// Ten units of top spacing, applied to the listed checkboxes, to most non-checkbox
        /// standard controls and to every custom editor built below.
        /// </summary>
        private static readonly Thickness SmallMargin = new Thickness(0, 10, 0, 0);

        /// <summary>
        /// Used inside the accessor and adapter lambdas to resolve device and store paths, script
        /// modules and the collections behind the permission and trigger lists.
        /// </summary>
        private readonly IMonContext _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="MonGroupActionPropertyViewerViewModel" /> class.
        /// </summary>
        /// <param name="context">Instance of the management context.</param>
        public MonGroupActionPropertyViewerViewModel(IMonContext context)
        {
            // The context is stored without a null check; a null context only fails later, when a
            // lambda that resolves a path or module runs.
            _context = context;
        }

        /// <summary>
        /// Gets a value indicating whether the labels of the properties are displayed.
        /// </summary>
        protected override bool ShouldDisplayLabels => false;

        /// <summary>
        /// Intercepts the markup for the tabouts
        /// </summary>
        /// <param name="page">Page which must be watched.</param>
        public override void GeneratePageMarkup(MonPropertyPageViewModel page)
        {
            // Page titles are compared as exact strings. These three pages each host one list
            // editor, so they get one star column, two auto rows and a final star row that lets
            // the list take the remaining height.
            if (page.Title == "Permissions" || page.Title == "Triggers" || page.Title == "Modules")
            {
                page.Columns.Add(new MonPropertyColumnViewModel { Width = new GridLength(1.0D, GridUnitType.Star) });
                page.Rows.Add(new MonPropertyRowViewModel { Height = GridLength.Auto });
                page.Rows.Add(new MonPropertyRowViewModel { Height = GridLength.Auto });
                page.Rows.Add(new MonPropertyRowViewModel { Height = new GridLength(1.0D, GridUnitType.Star) });
            }
            else
            {
                // Every other page gets a single stretching column and a fixed count of 30
                // auto-height rows, independent of how many properties the page actually holds.
                page.Columns.Add(new MonPropertyColumnViewModel { Width = new GridLength(1.0D, GridUnitType.Star) });

                for (int i = 0; i < 30; i++)
                    page.Rows.Add(new MonPropertyRowViewModel { Height = GridLength.Auto });
            }
        }

        /// <summary>
        /// Generates the custom editors of the group action properties and adjusts the margins of the standard ones.
        /// </summary>
        /// <param name="bound">Object providing information about the property viewer's UI bound to this generator.</param>
        /// <param name="model">Prototype of the native object this editor is being generated for.</param>
        /// <param name="property">Object providing description and options associated with the property to edit.</param>
        /// <param name="rows">The collection of rows being filled by this method.</param>
        /// <param name="editorCount">Number of edit controls previously generated in the property viewer.</param>
        public override void GeneratePropertyEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model,
            MonPropertyViewerPropertyInfo property, List<MonPropertyRow> rows, int editorCount)
        {
            // The base call runs first, so rows already holds the standard controls for this
            // property; the code below only restyles them or appends a further row.
            base.GeneratePropertyEditor(bound, model, property, rows, editorCount);

            // Boolean properties are rendered by the base as a checkbox; the code takes the first
            // control of the first row, and First throws if the base produced no row or an empty
            // one, while the cast throws if that control is of another kind.
            if (property.Descriptor.PropertyType == typeof(bool))
            {
                IMonPropertyViewerControlViewModelBase checkBoxViewModel = (IMonPropertyViewerControlViewModelBase)rows.First().First();

                // These names and any statically-edited option get the tighter spacing. Any other
                // checkbox gets FirstMargin when editorCount is 0 and LargeMargin otherwise; for
                // example with editorCount 3, a checkbox outside this list gets 16 units above it.
                if (property.Descriptor.Name == "ResetPermissions" ||
                    property.Descriptor.Name == "LeaveAddressEmpty" ||
                    property.Descriptor.Name == "ClearModules" ||
                    property.Descriptor.Name == "ClearTriggers" ||
                    property.Descriptor.Name == "IsStrict" ||
                    property.Metadata.EditorOptions == MonGuiEditorOptions.Static
                )
                    checkBoxViewModel.Margin = SmallMargin;
                else
                    checkBoxViewModel.Margin = editorCount == 0 ? FirstMargin : LargeMargin;
            }
            else
                switch (property.Descriptor.Name)
                {
                    // The custom combo box is appended after the base rows; whether the "none"
                    // item is offered depends on the target type reported by
                    // IsTypeEditorAllowNull.
                    case "DataType":
                        rows.Add(CreateDataTypeEditor(bound,
                            MonStandardEditorBuilderBase.IsTypeEditorAllowNull(model.TargetType)));
                        break;

                    case "DevicePath":
                        rows.Add(CreateDeviceEditor(bound, property));
                        break;

                    case "ConverterPrototype":
                        rows.Add(CreateValueConverterEditor(bound, property));
                        break;

                    case "ClientPermissions":
                        rows.Add(CreateLocalPermissionsEditor(bound, property));
                        break;

                    case "StoreProviderPath":
                        rows.Add(CreateDataStoreEditor(bound, property));
                        break;

                    case "Triggers":
                        rows.Add(CreateTriggersEditor(bound));
                        break;

                    case "ModuleIds": 
                        rows.Add(CreateImportsEditor(bound));
                        break;

                    // Any non-boolean property without a custom case gets the small margin on its
                    // base control; the named cases above leave the base controls' margins
                    // untouched and only add a row.
                    default:
                        ((IMonPropertyViewerControlViewModelBase)rows.First().First()).Margin = SmallMargin;
                        break;
                }
        }

        /// <summary>
        /// Generates the selector for enabling the edit control for the given property.
        /// The method can be overriden in the derived type to provide custom behavior.
        /// </summary>
        /// <param name="page">Property viewer UI's page generating the selector.</param>
        /// <param name="model">Prototype of the target object being modeled by the editor.</param>
        /// <param name="property">Object holding the description of the associated property.</param>
        /// <returns>Observable telling whether the editor is enabled.</returns>
        protected override IObservable<bool> GetStandardEnabler(MonPropertyPageViewModel page, MonPropertyViewerObjectInfo model,
            MonPropertyViewerPropertyInfo property)
        {
            // Each name maps to the Modify flag of the settings type that owns it, so the editor
            // is enabled only while that flag is true. Several flags are shared: LeaveAddressEmpty
            // uses ModifyStoreProvider like the data store editor, ResetPermissions uses
            // ModifyPermissions like the permissions list, and ClearModules and ClearTriggers use
            // the same flags as the modules and triggers editors.
            if (property.Descriptor.Name == "IsStrict") return GenerateModelSelector<MonTypedValueObjectGroupActionSettings, bool>(x => x.ModifyIsStrict);
            if (property.Descriptor.Name == "HistoryAccessRights") return GenerateModelSelector<MonHistoryObjectGroupActionSettings, bool>(x => x.ModifyHistoryAccessRights);
            if (property.Descriptor.Name == "ResetPermissions") return GenerateModelSelector<MonClientPermissionGroupActionSettings, bool>(x => x.ModifyPermissions);
            if (property.Descriptor.Name == "UpdateRate") return GenerateModelSelector<MonTagGroupActionSettings, bool>(x => x.ModifyUpdateRate);
            if (property.Descriptor.Name == "AccessRights") return GenerateModelSelector<MonTagGroupActionSettings, bool>(x => x.ModifyAccessRights);
            if (property.Descriptor.Name == "ChangeTrigger") return GenerateModelSelector<MonTagGroupActionSettings, bool>(x => x.ModifyChangeTrigger);
            if (property.Descriptor.Name == "LeaveAddressEmpty") return GenerateModelSelector<MonTimeSeriesGroupActionSettings, bool>(x => x.ModifyStoreProvider);
            if (property.Descriptor.Name == "DeadbandMode") return GenerateModelSelector<MonTimeSeriesGroupActionSettings, bool>(x => x.ModifyDeadbandMode);
            if (property.Descriptor.Name == "Deadband") return GenerateModelSelector<MonTimeSeriesGroupActionSettings, bool>(x => x.ModifyDeadband);
            if (property.Descriptor.Name == "SamplingMode") return GenerateModelSelector<MonTimeSeriesGroupActionSettings, bool>(x => x.ModifySamplingMode);
            if (property.Descriptor.Name == "SamplingDeltaFactor") return GenerateModelSelector<MonTimeSeriesGroupActionSettings, bool>(x => x.ModifySamplingDeltaFactor);
            if (property.Descriptor.Name == "RepeatLastSample") return GenerateModelSelector<MonTimeSeriesGroupActionSettings, bool>(x => x.ModifyRepeatLastSample);
            if (property.Descriptor.Name == "RepeatLastSampleFactor") return GenerateModelSelector<MonTimeSeriesGroupActionSettings, bool>(x => x.ModifyRepeatLastSampleFactor);
            if (property.Descriptor.Name == "ExecutionQueueSize") return GenerateModelSelector<MonExpressionGroupActionSettings, bool>(x => x.ModifyExecutionQueueSize);
            if (property.Descriptor.Name == "ClearModules") return GenerateModelSelector<MonExpressionGroupActionSettings, bool>(x => x.ModifyModules);
            if (property.Descriptor.Name == "ClearTriggers") return GenerateModelSelector<MonExpressionGroupActionSettings, bool>(x => x.ModifyTriggers);

            // Properties not listed above keep the base class's enabling behavior.
            return base.GetStandardEnabler(page, model, property);
        }

        /// <summary>
        /// Builds a combo box bound to DataType and enabled only while ModifyDataType is true on
        /// the selected typed-value settings.
        /// </summary>
        private MonPropertyRow CreateDataTypeEditor(MonPropertyPageViewModel bound, bool allowNull)
        {
            MonPropertyRow propRow = new MonPropertyRow();

            IObservable<bool> enabler = this.GenerateModelSelector<MonTypedValueObjectGroupActionSettings, bool>(x => x.ModifyDataType);
            // allowNull picks between the item list with a null entry and the one without it.
            MonPropertyViewerDataTypeComboBoxViewModel<MonTypedValueObjectGroupActionSettings> editorViewModel = new MonPropertyViewerDataTypeComboBoxViewModel<MonTypedValueObjectGroupActionSettings>(allowNull ? MonStandardEditorBuilderBase.DataTypeItemsWithNull : MonStandardEditorBuilderBase.DataTypeItems) { Margin = SmallMargin };
            editorViewModel.SetBound(bound);

            // The accessor's arguments are, in order: a change signal raised whenever DataType
            // changes, a getter, a setter, the enabler and a side command, which is null here
            // because the combo box needs no extra action.
            MonInputPropertyAccessor<MonTypedValueObjectGroupActionSettings, MonDataType> accessor = new MonInputPropertyAccessor<MonTypedValueObjectGroupActionSettings, MonDataType>(
                x => x.WhenAnyValue(y => y.DataType).Select(y => Unit.Default),
                x => x.DataType,
                (prot, value) => prot.DataType = value,
                enabler,
                null
            );

            editorViewModel.Initialize(accessor);

            propRow.Add(editorViewModel);

            return propRow;
        }

        /// <summary>
        /// Builds a text field for DevicePath with a "..." side button; the text shown is a dotted
        /// device path rather than the stored object path.
        /// </summary>
        private MonPropertyRow CreateDeviceEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            MonPropertyRow propRow = new MonPropertyRow();

            MonPropertyViewerTextFieldViewModel<MonTagGroupActionSettings> editorViewModel = new MonPropertyViewerTextFieldViewModel<MonTagGroupActionSettings>
            {
                Content = "...",
                Margin = SmallMargin
            };

            editorViewModel.SetBound(bound);

            IObservable<bool> isEnabled = this.GenerateModelSelector<MonTagGroupActionSettings, bool>(x => x.ModifyDevice);
            // The side button's command comes from the selected object only when it is a tag group
            // action view model; for any other selection the observable yields null.
            IObservable<ICommand?> switchCommand = this.WhenAnyValue<MonGroupActionPropertyViewerViewModel, MonGroupActionViewModel<MonTagGroupActionSettings>, IMonViewModelBase>(x => x.SelectedObject, so => so as MonGroupActionViewModel<MonTagGroupActionSettings>).Select(x => x?.SelectDeviceCommand);

            // The getter turns a null path into an empty string; otherwise it resolves the stored
            // path to the device through the context and formats it with "." separators.
            MonInputPropertyAccessor<MonTagGroupActionSettings, string> accessor = new MonInputPropertyAccessor<MonTagGroupActionSettings, string>(
                x => x.WhenAnyValue(y => y.DevicePath).Select(y => Unit.Default),
                x => x.DevicePath == null ? string.Empty : MonPathUtils.GetDeviceObviousPath((IMonDeviceBase)MonPathUtils.FindIdenticalObject(x.DevicePath, _context), "."),
                (x, txt) =>
                {
                    // Blank or whitespace input clears the device reference instead of looking it
                    // up.
                    if (string.IsNullOrWhiteSpace(txt))
                    {
                        x.DevicePath = null;
                        return;
                    }

                    // Text is looked up as a dotted path; an unknown path throws before any
                    // assignment, so DevicePath keeps its previous value.
                    IMonDeviceBase device = MonPathUtils.FindDevice(_context, txt, ".") ??
                                            throw new InvalidOperationException(
                                                "The device could not be found on the specified path");

                    // The stored value is the object path of the found device, not the text the
                    // user typed.
                    x.DevicePath = MonPathUtils.GetObjectPath(device);
                },
                isEnabled,
                switchCommand
            );

            editorViewModel.Initialize(accessor);

            propRow.Add(editorViewModel);

            return propRow;
        }

        /// <summary>
        /// Builds a text field that shows and edits the converter prototype as text, enabled by
        /// ModifyConverter.
        /// </summary>
        private MonPropertyRow CreateValueConverterEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            MonPropertyRow propRow = new MonPropertyRow();

            MonPropertyViewerTextFieldViewModel<MonConverterGroupActionSettings> editorViewModel = new MonPropertyViewerTextFieldViewModel<MonConverterGroupActionSettings>
            {
                Content = "...",
                Margin = SmallMargin
            };

            editorViewModel.SetBound(bound);

            // Unlike the device and store editors, this matches the selection against the group
            // action interface rather than the concrete view model type.
            IObservable<ICommand?> switchCommand = this.WhenAnyValue<MonGroupActionPropertyViewerViewModel, IMonGroupActionViewModel<MonConverterGroupActionSettings>, IMonViewModelBase>(x => x.SelectedObject, so => so as IMonGroupActionViewModel<MonConverterGroupActionSettings>).Select(x => x?.EditConverterCommand);
            IObservable<bool> isEnabled = this.GenerateModelSelector<MonConverterGroupActionSettings, bool>(x => x.ModifyConverter);

            // The change signal watches both the prototype and its DisplayText, so edits made
            // inside the converter refresh the field as well as replacing it.
            MonInputPropertyAccessor<MonConverterGroupActionSettings, string?> accessor = new MonInputPropertyAccessor<MonConverterGroupActionSettings, string?>(
                x => x.WhenAnyValue(y => y.ConverterPrototype, y => y.ConverterPrototype.DisplayText, (conv, text) => conv?.DisplayText).Select(y => Unit.Default),
                x => x.ConverterPrototype?.DisplayText,
                (x, txt) => x.ConverterPrototype = string.IsNullOrWhiteSpace(txt) ? null : MonValueConverterParser.Parse(txt, MonPrototypeSettings.DeepWithValidation),
                isEnabled,
                switchCommand
            );

            editorViewModel.Initialize(accessor);

            propRow.Add(editorViewModel);

            return propRow;
        }

        /// <summary>
        /// Builds the list of per-role client permissions; the adapter follows the selected object
        /// and is enabled by ModifyPermissions.
        /// </summary>
        private MonPropertyRow CreateLocalPermissionsEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            MonPropertyRow propRow = new MonPropertyRow();

            IObservable<bool> enabled = GenerateModelSelector<MonClientPermissionGroupActionSettings, bool>(x => x.ModifyPermissions);

            MonClientAccessPrototypeListAdapter adapter = new MonClientAccessPrototypeListAdapter(
                this.WhenAnyValue(x => x.SelectedObject),
                _context,
                enabled
            );

            MonPropertyListViewModel<MonClientAccessPrototypeCollectionViewModel> editor = new MonPropertyListViewModel<MonClientAccessPrototypeCollectionViewModel>
            {
                Hint = Resources.Text_Hint_ListOfRolesWithSpecificPermissions,
                Margin = SmallMargin
            };

            editor.SetBound(bound);
            editor.Initialize(adapter);
            // Row editors are generated for the local client access prototype type, and the add
            // button is then retitled to adding a role.
            editor.BuildEditors(typeof(MonLocalClientAccessInfoPrototype));

            editor.StandardAddButton.Title = Resources.Text_Button_Add_Role;

            propRow.Add(editor);

            return propRow;
        }

        /// <summary>
        /// Builds a text field that shows the data store by its ID, enabled by ModifyStoreProvider,
        /// with a "..." button wired to the selection command.
        /// </summary>
        private MonPropertyRow CreateDataStoreEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            MonPropertyRow propRow = new MonPropertyRow();

            MonPropertyViewerTextFieldViewModel<MonTimeSeriesGroupActionSettings> editorViewModel = new MonPropertyViewerTextFieldViewModel<MonTimeSeriesGroupActionSettings>
            {
                Content = "...",
                Margin = SmallMargin
            };

            editorViewModel.SetBound(bound);

            IObservable<bool> isEnabled = this.GenerateModelSelector<MonTimeSeriesGroupActionSettings, bool>(x => x.ModifyStoreProvider);
            IObservable<ICommand?> switchCommand = this.WhenAnyValue<MonGroupActionPropertyViewerViewModel, MonGroupActionViewModel<MonTimeSeriesGroupActionSettings>, IMonViewModelBase>(x => x.SelectedObject, so => so as MonGroupActionViewModel<MonTimeSeriesGroupActionSettings>).Select(x => x?.SelectDataStoreCommand);

            MonInputPropertyAccessor<MonTimeSeriesGroupActionSettings, string> accessor = new MonInputPropertyAccessor<MonTimeSeriesGroupActionSettings, string>(
                x => x.WhenAnyValue(y => y.StoreProviderPath).Select(y => Unit.Default),
                x => x.StoreProviderPath != null ? ((IMonStoreProvider)MonPathUtils.FindIdenticalObject(x.StoreProviderPath, _context)).ID.Text : string.Empty,
                (x, txt) =>
                {
                    if (string.IsNullOrWhiteSpace(txt))
                    {
                        x.StoreProviderPath = null;
                        return;
                    }

                    // Input is treated as an ID, not a path; for example typing "Archive" looks up
                    // the provider with ID "Archive" and stores that provider's object path.
                    MonTextId memberId = new MonTextId(txt);

                    // When the store manager has no collection, the lookup yields null and is
                    // reported the same way as an unknown ID.
                    IMonStoreProvider? item = _context.StoreManager.Collection?.GetItemById(memberId);
                    if (item == null)
                        throw new InvalidOperationException("The data store could not be found on the specified path");

                    x.StoreProviderPath = MonPathUtils.GetObjectPath(item);
                },
                isEnabled,
                switchCommand
            );

            editorViewModel.Initialize(accessor);

            propRow.Add(editorViewModel);

            return propRow;
        }

        /// <summary>
        /// Builds the trigger list for expression settings, enabled by ModifyTriggers, with one
        /// button each for periodic and data triggers.
        /// </summary>
        private MonPropertyRow CreateTriggersEditor(MonPropertyPageViewModel bound)
        {
            MonPropertyRow propRow = new MonPropertyRow();

            IObservable<bool> isEnabled = this.GenerateModelSelector<MonExpressionGroupActionSettings, bool>(x => x.ModifyTriggers);

            MonGATriggerPropertyListAdapter adapter = new MonGATriggerPropertyListAdapter(
                this.WhenAnyValue(x => x.SelectedObject),
                _context,
                isEnabled
            );

            MonPropertyListViewModel<MonGATriggerCollectionViewModel> editor = new MonPropertyListViewModel<MonGATriggerCollectionViewModel>
            {
                Hint = Resources.Text_PropertyList_AddPeriodicOrDataTrigger,
                Margin = SmallMargin
            };

            editor.SetBound(bound);
            editor.Initialize(adapter);
            // Row editors are built for the periodic trigger type, and the standard add button
            // passes that type as its command parameter so it creates periodic triggers.
            editor.BuildEditors(typeof(MonGroupActionPeriodicTrigger));

            editor.StandardAddButton.Title = Resources.Text_Button_AddPeriodic;
            editor.StandardAddButton.CommandParameter = typeof(MonGroupActionPeriodicTrigger);

            // Tracks the list's CreateItemCommand as the collection changes; while there is no
            // collection the blocked command stands in, so the data button stays inert.
            IObservable<ICommand?> cmd = editor.WhenAnyValue(x => x.Collection, x => x.Collection.CreateItemCommand, (col, createCommand) => col?.CreateItemCommand ?? MonAdminUtils.BlockedCommand!);
            MonToolbarButtonViewModel createDataBtn = new MonToolbarButtonViewModel { Title = Resources.Text_Button_AddData, CommandParameter = typeof(MonGroupActionExpressionDataTrigger) };
            // This button is bound to the viewer model itself rather than to the page, unlike the
            // other editors here.
            createDataBtn.SetBound(this);
            createDataBtn.Initialize(cmd);
            // Inserting at index 1 places the data-trigger button directly after the first toolbar
            // entry; the Toolbar is dereferenced with a null-forgiving operator, so a null toolbar
            // throws.
            editor.Toolbar!.Insert(1, createDataBtn);

            propRow.Add(editor);

            return propRow;
        }

        /// <summary>
        /// Builds the reference list of script modules that expression settings import, enabled by
        /// ModifyModules.
        /// </summary>
        private MonPropertyRow CreateImportsEditor(MonPropertyPageViewModel bound)
        {
            MonPropertyRow propRow = new MonPropertyRow();

            // Bundle arguments in order: the enabler, the source of available modules, a change
            // stream that never fires (so the list is not refreshed by collection events from it),
            // the selected settings or null when the selection has other settings, a lookup from
            // ID to module, and the inclusion test.
            MonReferenceListBundle<MonModule, MonExpressionGroupActionSettings, MonTextId> bundle = new MonReferenceListBundle<MonModule, MonExpressionGroupActionSettings, MonTextId>(
                GenerateModelSelector<MonExpressionGroupActionSettings, bool>(x => x.ModifyModules), 
                () => _context.ScriptManager.Modules, 
                Observable.Never<EventPattern<IMonCollectionChangedArgs<MonModule>>>(), 
                this.WhenAnyValue(x => x.SelectedObject, selector: obj => obj?.UnknownModel as MonExpressionGroupActionSettings), 
                moduleId => _context.ScriptManager.Collection?.GetItemById(moduleId), 
                (settings, mod) =>
                {
                    // A module counts as included when an equal ID appears in ModuleIds; a null
                    // ModuleIds makes the result null, so the module is treated as not included.
                    MonTextId? id = settings.ModuleIds?.FirstOrDefault(x => x == ((MonModule)mod).ID);
                    return id != null;
                });

            MonReferenceListViewModel<MonGAExpressionImportItemViewModel, MonReferenceListBundle<MonModule, MonExpressionGroupActionSettings, MonTextId>, MonModule, MonExpressionGroupActionSettings, MonTextId> referenceList 
                = new MonReferenceListViewModel<MonGAExpressionImportItemViewModel, MonReferenceListBundle<MonModule, MonExpressionGroupActionSettings, MonTextId>, MonModule, MonExpressionGroupActionSettings, MonTextId> {
                    Hint = Resources.Text_ReferenceList_IncludedModules,
                    Margin = SmallMargin
                };

            referenceList.SetBound(bound);
            referenceList.Initialize(bundle);

            propRow.Add(referenceList);

            return propRow;
        }
    }
}
