/*
 * Drives the devices document. It builds the device tree, and its property viewer follows the
 * tree's current item. A toolbar creates groups, devices and sub-devices. Each toolbar element is
 * wired to observables over the current tree item, so its command, enabled state and visibility
 * all change with the selection. Device creation goes through a shared create-node command, and
 * the chosen device or channel type is passed as the command parameter. Monitoring is reported as
 * unsupported, but the IsMonitoring flag is still stored and raises change notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Input;
using Briretec.Common;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.Devices.IEC60870.CS104;
using Briretec.Mos.Devices.Modbus;
using Briretec.Mos.Devices.OpcUaClient;
using Briretec.Mos.Devices.S7;
using Briretec.Mos.Devices.Snmp;
using Briretec.Mos.Stores.DataConnectors;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Devices.ViewModel
{
    public sealed class MonDevicesDocumentViewModel : MonContextTreeDocumentViewModel<MonDeviceTreeViewModel, MonDeviceManager>
    {
        /// <summary>
        /// The base initialization runs first, and the property viewer reads ObjectTree only after
        /// it.
        /// </summary>
        protected override void InitializeCore(MonDeviceManager model)
        {
            base.InitializeCore(model);

            PropertyViewer = new MonDevicePropertyViewerViewModel();
            PropertyViewer.BuildEditors(typeof(MonModbusTcpDevice));
            // Each change of the current item pushes that item to the viewer if its model is an
            // IMonDeviceBase. Otherwise it pushes null, which also happens when nothing is
            // selected. Switch forwards only the value produced for the latest selection.
            PropertyViewer.Initialize(ObjectTree.WhenAnyValue(x => x.CurrentItem)
                                                .Select(x => x?.UnknownModel is IMonDeviceBase ? Observable.Return(x) : Observable.Return(default(IMonViewModelBase)))
                                                .Switch());
        }

        protected override MonDeviceTreeViewModel CreateTreeViewModel() => new MonDeviceTreeViewModel(this);

        public override bool SupportsMonitoring => false;

        private bool _isMonitoring;
        public override bool IsMonitoring
        {
            get => _isMonitoring;
            // No monitoring logic is attached here. Setting the flag only stores it and raises
            // PropertyChanged when the value differs.
            set => this.RaiseAndSetIfChanged(ref _isMonitoring, value);
        }

        /// <summary>
        /// Adds a nested menu item under a submenu header. The channel type becomes the parameter
        /// handed to the shared create command.
        /// </summary>
        private void AttachToMenu(MonToolbarDropDownMenuItemViewModel parent, IObservable<ICommand> commandObservable, String title, Type channelType)
        {
            MonToolbarDropDownMenuItemViewModel dropDownMenuItem = new MonToolbarDropDownMenuItemViewModel()
            {
                Title = title,
                CommandParameter = channelType
            };

            dropDownMenuItem.Initialize(commandObservable);
            parent.MenuItems.Add(dropDownMenuItem);
        }

        /// <summary>
        /// Fills the create-device dropdown. It adds two submenu headers, one for SQL connectors
        /// and one for InfluxDB, with their channel types nested inside. After them come top-level
        /// items for each directly creatable device type. The order of the Add calls sets the menu
        /// order. Every item, headers included, is initialized with the same command observable.
        /// </summary>
        private void FillChannelDropDownMenu(MonToolbarDropDownButtonViewModel dropDownCreate)
        {
            var commandObservable = GenerateCreateNodeCommandObservable();

            // A header carries MonAdminUtils.CancelingParameter instead of a type, even though it
            // is wired to the same create command as its children.
            MonToolbarDropDownMenuItemViewModel downMenuItemSqlConnectorScript = new MonToolbarDropDownMenuItemViewModel()
            {
                Title = "SQL Connector",
                CommandParameter = MonAdminUtils.CancelingParameter
            };

            downMenuItemSqlConnectorScript.Initialize(commandObservable);
            dropDownCreate.MenuItems.Add(downMenuItemSqlConnectorScript);

            // Nested entries ask GetDisplayName with true, while the top-level entries below pass
            // false.
            AttachToMenu(downMenuItemSqlConnectorScript, commandObservable, MonMosUtils.GetDisplayName(typeof(MonOdbcChannel), true), typeof(MonOdbcChannel));
            AttachToMenu(downMenuItemSqlConnectorScript, commandObservable, MonMosUtils.GetDisplayName(typeof(MonPostgresChannel), true), typeof(MonPostgresChannel));

            MonToolbarDropDownMenuItemViewModel downMenuItemInfluxDbConnectorScript = new MonToolbarDropDownMenuItemViewModel()
            {
                Title = "InfluxDB Connector",
                CommandParameter = MonAdminUtils.CancelingParameter
            };

            downMenuItemInfluxDbConnectorScript.Initialize(commandObservable);
            dropDownCreate.MenuItems.Add(downMenuItemInfluxDbConnectorScript);

            AttachToMenu(downMenuItemInfluxDbConnectorScript, commandObservable, MonMosUtils.GetDisplayName(typeof(MonInflux2XChannel), true), typeof(MonInflux2XChannel));

            // From here on, each top-level entry is initialized and added on its own, with its
            // device type as CommandParameter.
            MonToolbarDropDownMenuItemViewModel itemIEC60870CS104PrimaryDevice = new MonToolbarDropDownMenuItemViewModel()
            {
                Title = MonMosUtils.GetDisplayName(typeof(MonIEC104PrimaryDevice), false),
                CommandParameter = typeof(MonIEC104PrimaryDevice)
            };

            itemIEC60870CS104PrimaryDevice.Initialize(commandObservable);
            dropDownCreate.MenuItems.Add(itemIEC60870CS104PrimaryDevice);

            MonToolbarDropDownMenuItemViewModel itemModbusSerialDevice = new MonToolbarDropDownMenuItemViewModel()
            {
                Title = MonMosUtils.GetDisplayName(typeof(MonModbusSerialDevice), false),
                CommandParameter = typeof(MonModbusSerialDevice)
            };

            itemModbusSerialDevice.Initialize(commandObservable);
            dropDownCreate.MenuItems.Add(itemModbusSerialDevice);

            MonToolbarDropDownMenuItemViewModel itemModbusTcpDevice = new MonToolbarDropDownMenuItemViewModel()
            {
                Title = MonMosUtils.GetDisplayName(typeof(MonModbusTcpDevice), false),
                CommandParameter = typeof(MonModbusTcpDevice)
            };

            itemModbusTcpDevice.Initialize(commandObservable);
            dropDownCreate.MenuItems.Add(itemModbusTcpDevice);

            MonToolbarDropDownMenuItemViewModel itemOpcUaClientPrimaryDevice = new MonToolbarDropDownMenuItemViewModel()
            {
                Title = MonMosUtils.GetDisplayName(typeof(MonOpcUaClientPrimaryDevice), false),
                CommandParameter = typeof(MonOpcUaClientPrimaryDevice)
            };

            itemOpcUaClientPrimaryDevice.Initialize(commandObservable);
            dropDownCreate.MenuItems.Add(itemOpcUaClientPrimaryDevice);

            MonToolbarDropDownMenuItemViewModel itemRestDevice = new MonToolbarDropDownMenuItemViewModel()
            {
                Title = MonMosUtils.GetDisplayName(typeof(MonRestChannel), false),
                CommandParameter = typeof(MonRestChannel)
            };

            itemRestDevice.Initialize(commandObservable);
            dropDownCreate.MenuItems.Add(itemRestDevice);

            MonToolbarDropDownMenuItemViewModel itemS7EthernetDevice = new MonToolbarDropDownMenuItemViewModel()
            {
                Title = MonMosUtils.GetDisplayName(typeof(MonS7EthernetDevice), false),
                CommandParameter = typeof(MonS7EthernetDevice)
            };

            itemS7EthernetDevice.Initialize(commandObservable);
            dropDownCreate.MenuItems.Add(itemS7EthernetDevice);

            MonToolbarDropDownMenuItemViewModel itemSnmpRequestDevice = new MonToolbarDropDownMenuItemViewModel()
            {
                Title = MonMosUtils.GetDisplayName(typeof(MonSnmpRequestDevice), false),
                CommandParameter = typeof(MonSnmpRequestDevice)
            };

            itemSnmpRequestDevice.Initialize(commandObservable);
            dropDownCreate.MenuItems.Add(itemSnmpRequestDevice);
        }

        /// <summary>
        /// Base toolbar elements come first. After them, four elements are appended in order: the
        /// new-group button, the device dropdown, a single sub-device button, and a sub-device
        /// dropdown. The two sub-device elements take turns being visible.
        /// </summary>
        protected override void FillToolbar(IList<IMonToolbarElementViewModel<object>> toolbar)
        {
            base.FillToolbar(toolbar);

            IObservable<ICommand> commandObservable;
            // First() would throw on an empty tree. The tree's InitializeRootItems always returns
            // one root. The group button is bound to the root's create command whatever item is
            // selected.
            commandObservable = Observable.Return(ObjectTree.Items.First().CreateTreeItemCommand);

            MonToolbarButtonViewModel createGroup = new MonToolbarButtonViewModel()
            {
                Title = Resources.Text_Button_NewGroup,

                Icon = MonAdminConstants.IconFolder16,
                ActionIcon = MonAdminConstants.IconAddAction16
            };
            createGroup.SetBound(this);
            createGroup.Initialize(commandObservable);
            toolbar.Add(createGroup);

            MonToolbarDropDownButtonViewModel createDeviceDropDown = new MonToolbarDropDownButtonViewModel()
            {
                Title = Resources.Text_Button_NewDevice,
                Icon = MonAdminConstants.IconDevice16,
                ActionIcon = MonAdminConstants.IconAddAction16
            };
            createDeviceDropDown.SetBound(this);
            // The dropdown is fed a flag that is true only while the current item's model is a
            // device group. For example, selecting a primary device yields false.
            createDeviceDropDown.Initialize(ObjectTree.WhenAnyValue(x => x.CurrentItem)
                                                      .Select(x => x?.UnknownModel is IMonDeviceGroup));
            FillChannelDropDownMenu(createDeviceDropDown);
            toolbar.Add(createDeviceDropDown);

            MonToolbarButtonViewModel createSubDevice = new MonToolbarButtonViewModel()
            {
                Title = Resources.Text_Button_NewSubDevice,
                Icon = MonAdminConstants.IconSubDevice16,
                ActionIcon = MonAdminConstants.IconAddAction16,
            };

            // The button gets the current item's create command only for a primary device with at
            // least one sub-device type. Any other selection gets BlockedCommand. For example, a
            // primary device with an empty type array is blocked.
            commandObservable = GenerateTreeItemObservable().Select(x =>
                                                                    (x?.UnknownModel as IMonPrimaryDevice) is { } device &&
                                                                    device.SubDeviceTypes is { Length: > 0 } ? x.CreateTreeItemCommand : MonAdminUtils.BlockedCommand);

            // The button is visible when the selection is not a primary device, or when the device
            // has exactly one sub-device type. A device with 0 types, 2 types or a null array
            // hides it. A group selection shows it, but with BlockedCommand.
            var visibleObservable = GenerateTreeItemObservable().Select(x => !((x?.UnknownModel as IMonPrimaryDevice) is { } device) || device.SubDeviceTypes?.Length == 1);
            createSubDevice.IsVisibleNotifier = visibleObservable;

            createSubDevice.SetBound(this);
            createSubDevice.Initialize(commandObservable);

            toolbar.Add(createSubDevice);

            MonToolbarDropDownButtonViewModel createSubDeviceDropDown = new MonToolbarDropDownButtonViewModel()
            {
                Title = Resources.Text_Button_NewSubDevice,
                Icon = MonAdminConstants.IconSubDevice16,
                ActionIcon = MonAdminConstants.IconAddAction16
            };

            // True only for a primary device with more than one sub-device type; a null array
            // compares as false. This complements the single-button visibility for devices with
            // types.
            var visibleMultipleObservable = GenerateTreeItemObservable().Select(x => (x?.UnknownModel as IMonPrimaryDevice) is { } device &&
                                                                                      device.SubDeviceTypes?.Length > 1);
            // The menu is rebuilt on every selection change. It has one item per sub-device type,
            // each with its own create-command observable and the type as parameter. The pattern
            // here accepts any IMonDeviceBase. If there is no device or the type array is null,
            // the menu items become null.
            createSubDeviceDropDown.MenuItemsObservable = GenerateTreeItemObservable().Select(x =>
            {
                if (x?.UnknownModel is IMonDeviceBase device &&
                    device.SubDeviceTypes is { } subDevices)
                {
                    return subDevices.Select(
                        t =>
                        {
                            MonToolbarDropDownMenuItemViewModel item = new MonToolbarDropDownMenuItemViewModel
                            {
                                CommandParameter = t,
                                Title = MonMosUtils.GetDisplayName(t, false)
                            };

                            item.Initialize(GenerateCreateNodeCommandObservable());
                            return item;
                        }
                    ).ToArray();
                }

                return default;
            });

            createSubDeviceDropDown.IsVisibleNotifier = visibleMultipleObservable;

            createSubDeviceDropDown.SetBound(this);
            // The dropdown is initialized with the same stream that controls its visibility, so it
            // is enabled exactly when it is shown.
            createSubDeviceDropDown.Initialize(visibleMultipleObservable);

            toolbar.Add(createSubDeviceDropDown);
        }

        /// <summary>
        /// Assigned once in InitializeCore; the private setter keeps outside code from replacing
        /// it.
        /// </summary>
        private MonDevicePropertyViewerViewModel _propertyViewer;
        public MonDevicePropertyViewerViewModel PropertyViewer
        {
            get => _propertyViewer;
            private set => this.RaiseAndSetIfChanged(ref _propertyViewer, value);
        }
    }
}
