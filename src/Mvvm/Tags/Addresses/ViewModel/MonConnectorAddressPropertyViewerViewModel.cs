/*
 * Builds the property-viewer editors for connector address objects, adjusting them to what the
 * connector type given at construction supports. GeneratePageMarkup lays out the page grid, and
 * GeneratePropertyEditor adds custom rows for the DataType, ColumnSetCollection and Qualifier
 * properties and wires an enabler onto the RowIndex editor. Each builder looks up
 * MonConnectorCapabilities for the stored connector type to limit choices: scalar-only data types,
 * supported key column types and allowed qualifiers. Qualifier combo items are cached in a static
 * dictionary per connector type and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Avalonia;
using Avalonia.Controls;
using ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Model;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.Stores.DataConnectors;
using Briretec.Mos.Stores.DataConnectors.Addresses;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel
{
    public class MonConnectorAddressPropertyViewerViewModel: MonPropertyViewerViewModel
    {
        /// <summary>
        /// Fixed for the life of the instance; every capability lookup and the qualifier cache key
        /// use it.
        /// </summary>
        private readonly MonConnectorType _connectorType;

        public MonConnectorAddressPropertyViewerViewModel(MonConnectorType connectorType)
        {
            _connectorType = connectorType;
        }

        public override void GeneratePageMarkup(MonPropertyPageViewModel page)
        {
            // Addresses whose model type implements IMonCommonPathDataAddress get the 10-block
            // layout with a false flag; all others get 6 blocks with a true flag.
            if (typeof(IMonCommonPathDataAddress).IsAssignableFrom(page.Model.TargetType))
            {
                MonMarkupUtils.CreatedBlocksMarkup(page, 1, GridLength.Auto, new GridLength(1, GridUnitType.Star), 10, false);
            }
            else
            {
                MonMarkupUtils.CreatedBlocksMarkup(page, 1, GridLength.Auto, new GridLength(1, GridUnitType.Star), 6, true);
            }
        }

        public override void GeneratePropertyEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model,
            MonPropertyViewerPropertyInfo property, List<MonPropertyRow> rows, int editorCount)
        {
            // The base rows are generated first, so the RowIndex case can look up the editor the
            // base placed in the first row.
            base.GeneratePropertyEditor(bound, model, property, rows, editorCount);
            switch (property.Descriptor.Name)
            {
                case "DataType":
                    rows.Add(new MonPropertyRow(CreateDataTypeEditor(bound, model, property)));
                    break;
                case "ColumnSetCollection":
                    rows.Add(new MonPropertyRow(CreateColumnSetEditor(bound, model)));
                    break;
                case "RowIndex":
                    // Takes the second entry of the first row; if either lookup yields null, no
                    // enabler is set.
                    var propertyEditor = rows.GetOrNull(0)?.GetOrNull<IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel>>(1);
                    // Emits true only while the selected object is a columnar address view model
                    // whose CursorMode is Qualifier or PathName; any other selection emits false.
                    // Switch drops the previous selection's CursorMode stream whenever the
                    // selection changes.
                    var enabler = this.WhenAnyValue(x => x.SelectedObject)
                        .Select(so => so as IMonKnownViewModel<MonColumnarAddressModel>)
                        .Select(x => x != null
                            ? x.Model.WhenAnyValue(y => y.CursorMode).Select((cm) => cm == MonDataSetAddressCursorMode.Qualifier || cm == MonDataSetAddressCursorMode.PathName)
                            : Observable.Return<bool>(false))
                        .Switch();
                    propertyEditor?.SetEnabler(enabler);
                    break;
                case nameof(IMonCommonConnectorAddress.Qualifier):
                    rows.Add(new MonPropertyRow(CreateQualifierEditor(bound, model, property)));
                    break;
            }
        }

        /// <summary>
        /// Static and shared by all instances, filled lazily by CreateQualifierEditor the first
        /// time each connector type needs qualifier items.
        /// </summary>
        readonly static Dictionary<MonConnectorType, List<MonComboBoxItemViewModel>> TypeToQualifier = new Dictionary<MonConnectorType, List<MonComboBoxItemViewModel>>();

        private MonPropertyRow CreateDataTypeEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow()
            {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };
            IEnumerable<MonComboBoxItemViewModel> items = MonStandardEditorBuilderBase.DataTypeItems;
            // Exact type match, so only MonColumnarAddressModel itself is limited to scalar types,
            // and only when the connector lacks array support.
            if (model.TargetType == typeof(MonColumnarAddressModel))
            {
                var capabilities = MonConnectorCapabilities.Find(_connectorType);
                if (!capabilities.IsArraySupported)
                {
                    items = MonStandardEditorBuilderBase.ScalarDataTypeItems;
                }
            }
            var control = new MonPropertyViewerDataTypeComboBoxViewModel<IMonCommonConnectorAddress>(items);
            control.SetBound(bound);
            // Change notifications are reduced to Unit; the getter and setter read and write
            // DataType directly on the address.
            var inputAccessor = new MonInputPropertyAccessor<IMonCommonConnectorAddress, MonDataType>((x) => x.WhenAnyValue(y => y.DataType).Select(y => Unit.Default),
                (x) => x.DataType, (prot, value) => prot.DataType = value);
            control.Initialize(inputAccessor);
            row.Add(control);
            return row;
        }
        
        protected void AttachKeyTypeItem(MonConnectorCapabilities caps, IObservable<System.Windows.Input.ICommand> commandObservable, MonToolbarDropDownButtonViewModel dropDownCreate, string title, MonExpressionValueType valueType)
        {
            // A column type missing from SupportedColumnTypes gets MonAdminUtils.BlockedCommand
            // instead of the live create command; the menu item is still attached either way.
            var cmdObsv = caps.SupportedColumnTypes.Contains(valueType)
                ? commandObservable
                : Observable.Return<System.Windows.Input.ICommand>(MonAdminUtils.BlockedCommand);
            MonAdminUtils.AttachTo(dropDownCreate, cmdObsv, title, valueType);
        }

        private void FillNewKeyItems(MonPropertyListViewModel<MonColumnSetCollectionViewModel> propertyList,
            MonToolbarDropDownButtonViewModel dropDownCreate)
        {
            // Follows both the collection and its CreateItemCommand, falling back to
            // BlockedCommand while Collection is null.
            var commandObservable = propertyList.WhenAnyValue(x => x.Collection,
                x => x.Collection.CreateItemCommand,
                (col, cmd) => col?.CreateItemCommand ?? MonAdminUtils.BlockedCommand);
            var caps = MonConnectorCapabilities.Find(_connectorType);
            // Attaches the four key types in this order: text, 32-bit integer, 64-bit integer and
            // boolean.
            AttachKeyTypeItem(caps, commandObservable, dropDownCreate, "String Key", MonExpressionValueType.Text);
            AttachKeyTypeItem(caps, commandObservable, dropDownCreate, "Int32 Key", MonExpressionValueType.Integer32);
            AttachKeyTypeItem(caps, commandObservable, dropDownCreate, "Int64 Key", MonExpressionValueType.Integer64);
            AttachKeyTypeItem(caps, commandObservable, dropDownCreate, "Boolean Key", MonExpressionValueType.Boolean);
        }

        private MonPropertyRow CreateColumnSetEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model)
        {
            var row = new MonPropertyRow();
            // The adapter receives the selected object cast to a columnar address view model, or
            // null for any other selection.
            var adapter = new MonColumnSetPropertyListAdapter(
                this.WhenAnyValue(x => x.SelectedObject).Select(so => so as IMonKnownViewModel<MonColumnarAddressModel>)
            );
            var control = new MonPropertyListViewModel<MonColumnSetCollectionViewModel>()
            {
                Hint = Resources.Text_CreateColumnSetEditor_ColumnSetOfTheAddress,
                GridColumnSpan = 2
            };
            control.SetBound(bound);
            control.Initialize(adapter);
            // 列を編集対象とするエディタを生成
            control.BuildEditors(typeof(MonColumnarAddressColumnModel<String>));
            // Removes the first toolbar item; the Add drop-down is inserted at the same index
            // below.
            control.Toolbar.RemoveAt(0);
            var dropDownCreate = new MonToolbarDropDownButtonViewModel() { Title = "Add" };
            // Bound to this view model, unlike the list control, which is bound to the page.
            dropDownCreate.SetBound(this);
            // The drop-down itself stays enabled; each key-type item is gated separately by its
            // own command.
            dropDownCreate.Initialize(Observable.Return(true));
            // 新規アイテムのコマンド追加
            FillNewKeyItems(control, dropDownCreate);
            control.Toolbar.Insert(0, dropDownCreate);
            row.Add(control);
            return row;
        }

        private MonPropertyRow CreateQualifierEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow()
            {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };
            // Items are built once per connector type and reused by later editors for that type.
            if (!TypeToQualifier.TryGetValue(_connectorType, out var items))
            {
                var capabilities = MonConnectorCapabilities.Find(_connectorType);
                items = new List<MonComboBoxItemViewModel>();
                foreach (var qualifier in capabilities.AllowedAddressQualifiers)
                {
                    // The display text comes from the enum member's name, and the item stores the
                    // enum value itself.
                    var text = MonMosUtils.GetDisplayName(typeof(MonConnectorAddressQualifier), qualifier.ToString());
                    items.Add(new MonComboBoxItemViewModel(text, qualifier));
                }
                // If another entry for this type was added first, TryAdd keeps it and this editor
                // uses its own freshly built list.
                TypeToQualifier.TryAdd(_connectorType, items);
            }
            var control = new MonPropertyViewerEnumComboBoxViewModel<IMonCommonConnectorAddress>(items);
            control.SetBound(bound);
            // The setter casts the selected Enum to MonConnectorAddressQualifier, so items of any
            // other enum type would throw InvalidCastException on assignment.
            var inputAccessor = new MonInputPropertyAccessor<IMonCommonConnectorAddress, System.Enum>((x) => x.WhenAnyValue(y => y.Qualifier).Select(y => Unit.Default),
                (x) => x.Qualifier, (prot, value) => prot.Qualifier = (MonConnectorAddressQualifier)value);
            control.Initialize(inputAccessor);
            row.Add(control);
            return row;
        }
    }
}
