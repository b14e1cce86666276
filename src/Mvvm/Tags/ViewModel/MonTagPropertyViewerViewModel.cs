/*
 * Drives the property viewer for a tag item: it lays out the property pages, adds text-field
 * editors for the Device and DataAddress properties, and offers two commands that pick a device or
 * edit an address in a dialog. Setting SelectedObject subscribes to the tag model's Device. The
 * current device's StateChanging event is filtered into PathUpdated, which, merged with device and
 * selection changes, tells the device text field to refresh. Each editor's accessor captures the
 * command value present when the editor is built, so InitializeCore has to run first. Dispose
 * releases both commands, detaches the device handler and ends the device subscription.
 */
using Avalonia.Controls;
using MoreLinq;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Model;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.Transactions;
using Briretec.Mos.Devices.AbstractModbus;
using Briretec.Mos.Devices.IEC60870.Addresses;
using Briretec.Mos.Devices.IEC60870.Addresses.Monitor;
using Briretec.Mos.Devices.IEC60870.CS104;
using Briretec.Mos.Devices.Modbus;
using Briretec.Mos.Devices.Modbus.Addresses;
using Briretec.Mos.Devices.OpcUaClient;
using Briretec.Mos.Devices.OpcUaClient.Addresses;
using Briretec.Mos.Devices.S7;
using Briretec.Mos.Devices.S7.Addresses;
using Briretec.Mos.Devices.Snmp;
using Briretec.Mos.Devices.Snmp.Addresses;
using Briretec.Mos.Stores.DataConnectors;
using Briretec.Mos.Stores.DataConnectors.Addresses;
using Briretec.Mos.Stores.Influx;
using Briretec.Mos.Stores.Influx.DataAddresses;
using Briretec.Mos.Stores.Odbc;
using Briretec.Mos.Stores.Rest;
using Briretec.Mos.Stores.Rest.Url;
using Briretec.Mos.Stores.XmlJsonFile;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Briretec.Mos.Administrator.Mvvm.Tags.ViewModel {
	public sealed class MonTagPropertyViewerViewModel : MonValueConverterPropertyViewerViewModel {
		/// <summary>
		/// Subscription to the selected tag model's Device; it is replaced on every SelectedObject
		/// assignment.
		/// </summary>
		private IDisposable _deviceSubscriber;
		/// <summary>
		/// Device whose StateChanging event is currently hooked. It is kept so the handler can be
		/// detached when the device changes or on Dispose.
		/// </summary>
		private IMonDeviceBase _actualDevice;

		/// <summary>
		/// Raised only from DeviceStateChanging; GetDeviceNotifier turns it into a refresh signal
		/// for the device path text.
		/// </summary>
		public event EventHandler PathUpdated;

		/// <summary>
		/// Detaching StateChanging matters because the device's event holds a reference to this
		/// view model until the handler is removed.
		/// </summary>
		public override void Dispose() {
			base.Dispose();
			MonAdminUtils.DisposeCommand(SelectDeviceCommand);
			SelectDeviceCommand = null;
			MonAdminUtils.DisposeCommand(EditAddressCommand);
			EditAddressCommand = null;
			if(_actualDevice != null) {
				_actualDevice.State.StateChanging -= DeviceStateChanging;
			}

			_deviceSubscriber?.Dispose();
			_deviceSubscriber = null;
		}

		/// <summary>
		/// Both commands take their enabled state from observables on SelectedObject, so they
		/// enable and disable as the selection changes.
		/// </summary>
		protected override void InitializeCore(IObservable<IMonViewModelBase> model) {
			base.InitializeCore(model);

			SelectDeviceCommand = ReactiveCommand.CreateFromTask(
					async () => {
						await SelectDeviceHandler();
					},
					SelectDeviceCanExecute());
			EditAddressCommand = ReactiveCommand.CreateFromTask(
					async () => {
						await EditAddressHandler();
					},
					EditAddressCanExecute());
		}

		/// <summary>
		/// Permissions gets the wide layout. General passes 2 and every other page passes 1, with
		/// the same remaining arguments.
		/// </summary>
		public override void GeneratePageMarkup(MonPropertyPageViewModel page) {
			switch(page.Title) {
				case "Permissions":
					MonMarkupUtils.CreateWideMarkup(page);
					break;
				case "General":
					MonMarkupUtils.CreatedBlocksMarkup(page, 2, GridLength.Auto, MonMarkupUtils.InputColumnWidth, 10);
					break;
				default:
					MonMarkupUtils.CreatedBlocksMarkup(page, 1, GridLength.Auto, MonMarkupUtils.InputColumnWidth, 10);
					break;
			}
		}

		/// <summary>
		/// The base editors are added first. Only Device and DataAddress get an extra custom row;
		/// other properties keep just what the base produced.
		/// </summary>
		public override void GeneratePropertyEditor(
				MonPropertyPageViewModel bound,
				MonPropertyViewerObjectInfo model,
				MonPropertyViewerPropertyInfo property,
				List<MonPropertyRow> rows,
				int editorCount) {
			base.GeneratePropertyEditor(bound, model, property, rows, editorCount);

			switch(property.Descriptor.Name) {
				case nameof(MonTagItemViewModel.Device):
					rows.Add(new MonPropertyRow(CreateDeviceEditor(bound, property)));
					break;
				case nameof(MonTagItemViewModel.DataAddress):
					rows.Add(new MonPropertyRow(CreateAddressEditor(bound, property)));
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// The old subscription is disposed before the base setter runs, so device changes on a
		/// previously selected tag no longer reach OnNextDevice. WhenAnyValue emits the current
		/// Device at once, which hooks the new tag's device immediately.
		/// </summary>
		public override IMonViewModelBase SelectedObject {
			get => base.SelectedObject;
			set {
				_deviceSubscriber?.Dispose();
				_deviceSubscriber = null;
				base.SelectedObject = value;

				MonTagItemViewModel tagViewModel = SelectedObject as MonTagItemViewModel;
				if(tagViewModel is not null) {
					_deviceSubscriber = tagViewModel.Model.WhenAnyValue(x => x.Device).Subscribe(OnNextDevice);
				}
			}
		}
		/// <summary>
		/// Moves the StateChanging handler from the previous device to the new one; a null device
		/// leaves no handler attached.
		/// </summary>
		private void OnNextDevice(IMonDeviceBase device) {
			if(_actualDevice != null) {
				_actualDevice.State.StateChanging -= DeviceStateChanging;
			}

			_actualDevice = device;
			if(_actualDevice != null) {
				_actualDevice.State.StateChanging += DeviceStateChanging;
			}
		}
		/// <summary>
		/// Transitions into Loaded or Released are ignored first, even when the previous state was
		/// Sealed; for example, Sealed to Loaded raises nothing. Otherwise the event is raised when
		/// the next state is LoadFailed or Sealed, or when the previous state was Sealed or
		/// Released.
		/// </summary>
		private void DeviceStateChanging(object sender, MonStateChangedEventArgs e) {
			if(e.Next.State == MonObjectState.Loaded || e.Next.State == MonObjectState.Released) {
				return;
			}
			if(e.Next.State == MonObjectState.LoadFailed
					|| e.Next.State == MonObjectState.Sealed
					|| e.Previous.State == MonObjectState.Sealed
					|| e.Previous.State == MonObjectState.Released) {
				PathUpdated?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Signals selection changes as Unit, so editors can re-read their value when another
		/// object is selected.
		/// </summary>
		private IObservable<Unit> SelectionObjectObservable() {
			return this
					.WhenAnyValue(
					x => x.SelectedObject,
					so => so as MonTagItemViewModel
					).Select(x => Unit.Default);
		}
		/// <summary>
		/// Merges three triggers for the device text: PathUpdated, a change of the tag's Device or
		/// of that device's ID, and selection changes.
		/// </summary>
		private IObservable<Unit> GetDeviceNotifier(MonTag tag) {
			IObservable<Unit> pathObservable = Observable.FromEventPattern(this, nameof(PathUpdated))
					.Select(x => Unit.Default);
			IObservable<Unit> tagDeviceObservable = tag.WhenAnyValue(
					x => x.Device,
					x => x.Device.ID,
					(IMonDeviceBase d, MonTextId id) => {
						// A null device yields a null ID, so clearing the device still produces a
						// change notification.
						if(d is null) {
							return null;
						}
						return d.ID;
					}
					).Select(x => Unit.Default);

			return Observable.Merge(pathObservable, tagDeviceObservable)
					.Select((x, y) => Unit.Default)
					.Merge(SelectionObjectObservable());
		}
		/// <summary>
		/// Label plus text field. The getter shows the device's dot-separated path, or an empty
		/// string when there is none. The setter clears the device on blank text and otherwise
		/// resolves the path in the tag's context.
		/// </summary>
		private MonPropertyRow CreateDeviceEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property) {
			MonPropertyRow row = new MonPropertyRow() {
				MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
			};

			MonPropertyViewerTextFieldViewModel<MonTag> textBoxViewModel = new MonPropertyViewerTextFieldViewModel<MonTag>() {
				Content = "..."
			};
			textBoxViewModel.SetBound(bound);

			MonInputPropertyAccessor<MonTag, string> accessor = new MonInputPropertyAccessor<MonTag, string>(
				x => GetDeviceNotifier(x),
				x => x.Device == null ? string.Empty : MonPathUtils.GetDeviceObviousPath(x.Device, "."),
				(x, txt) => {
					if(string.IsNullOrWhiteSpace(txt)) {
						x.Device = null;
						return;
					}

					// Uses the same "." separator as the getter, so a displayed path can be typed
					// back unchanged. An unknown path throws and the device is left as it was.
					IMonDeviceBase device = MonPathUtils.FindDevice(x.Context, txt, ".");
					if(device == null) {
						throw new InvalidOperationException("The device could not be found on the specified path");
					}
					x.Device = device;
				},
				null,
				Observable.Return(SelectDeviceCommand));
			textBoxViewModel.Initialize(accessor);

			row.Add(textBoxViewModel);

			return row;
		}
		/// <summary>
		/// The field refreshes when DataAddress or its DisplayText changes, or when the selection
		/// changes. The getter returns null when there is no address.
		/// </summary>
		private MonPropertyRow CreateAddressEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property) {
			MonPropertyRow row = new MonPropertyRow() {
				MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
			};

			MonPropertyViewerTextFieldViewModel<MonTag> textBoxViewModel = new MonPropertyViewerTextFieldViewModel<MonTag>() {
				Content = "..."
			};
			textBoxViewModel.SetBound(bound);

			MonInputPropertyAccessor<MonTag, string> accessor = new MonInputPropertyAccessor<MonTag, string>(
				x => {
					IObservable<Unit> addressObservable = x.WhenAnyValue(y => y.DataAddress, y => y.DataAddress.DisplayText)
							.Select(y => Unit.Default);
					return Observable.Merge(addressObservable, SelectionObjectObservable());
				},
				x => x.DataAddress?.DisplayText,
				(tag, txt) => {
					// Blank or whitespace text resets the address rather than parsing it.
					if(string.IsNullOrWhiteSpace(txt)) {
						tag.ResetDataAddress();
						return;
					}
					// Parsing is delegated to the device, so without a device the typed text is
					// dropped without an error.
					if(tag.Device == null) {
						return;
					}

					IMonDataAddressPrototype address = tag.Device.ParseAddress(txt, MonPrototypeSettings.DeepWithValidation);
					tag.SetDataAddress(address);
				},
				null,
				Observable.Return(EditAddressCommand));
			textBoxViewModel.Initialize(accessor);

			row.Add(textBoxViewModel);

			return row;
		}

		#region SelectDeviceCommand

		private ICommand _selectDeviceCommand;

		/// <summary>
		/// Opens the selector at the current device's path, or with a null path when the tag has no
		/// device. Only an Ok result assigns the selection.
		/// </summary>
		private async Task SelectDeviceHandler() {
			var elem = SelectedObject;
			if(elem is MonTagItemViewModel item) {
				MonStrongPath path = null;
				if(item.Model.Device != null) {
					path = MonPathUtils.GetObjectPath(item.Model.Device);
				}
				var result = await MonContextObjectSelectionTreeViewModel.ShowDeviceSelector(item.Model.Context, path);
				if(result.Result == MonEditorDialogResult.Ok) {
					item.Model.Device = result.Selection;
				}
			}
		}
		/// <summary>
		/// Enabled exactly when the selection is a tag item.
		/// </summary>
		private IObservable<Boolean> SelectDeviceCanExecute() {
			return this
					.WhenAnyValue(
					x => x.SelectedObject,
					so => so as MonTagItemViewModel
					).Select(x => x != null);
		}
		public ICommand SelectDeviceCommand {
			get => _selectDeviceCommand;
			private set => this.RaiseAndSetIfChanged(ref _selectDeviceCommand, value);
		}
		#endregion
		#region EditAddressCommand

		private ICommand _editAddressCommand;
		/// <summary>
		/// With no address, a default prototype is chosen from the device type; the first matching
		/// branch wins. Otherwise the existing address supplies the prototype. The prototype's type
		/// then selects the editor. When no editor matches, for instance with no address and a
		/// device of an unlisted type, the method returns without showing anything.
		/// </summary>
		private async Task EditAddressHandler() {
			var elem = SelectedObject;
			if(elem is MonTagItemViewModel item) {
				IMonDataAddressEditorViewModel model = null;
				Object prototype = null;

				if(item.Model.DataAddress is null) {
					if(item.Model.Device is IMonModbusDevice) {
						prototype = new MonInternalRegisterPrototype(MonPrototypeSettings.DeepWithValidation);
					} else if(item.Model.Device is IMonOpcUaClientDevice) {
						prototype = new MonOpcUaClientStringDataAddressPrototype(MonPrototypeSettings.DeepWithValidation);
					} else if(item.Model.Device is IMonIEC104Device) {
						// IEC 104 devices default to a boolean monitor address read by polling.
						MonBooleanValueMonitorAddressPrototype value = new MonBooleanValueMonitorAddressPrototype(MonPrototypeSettings.DeepWithValidation);
						value.ReadMode = MonIEC60870ReadMode.ByPolling;
						prototype = value;
					} else if(item.Model.Device is IMonS7PrimaryDevice) {
						prototype = new MonS7MerkerAddressPrototype(MonPrototypeSettings.DeepWithValidation);
					} else if(item.Model.Device is IMonCommonSnmpDevice) {
						prototype = new MonSnmpRequestDataAddressPrototype(MonPrototypeSettings.DeepWithValidation);
					} else if(item.Model.Device is IMonInfluxConnector) {
						prototype = new MonInfluxConnectorTagAddressPrototype(MonPrototypeSettings.DeepWithValidation);
					} else if(item.Model.Device is IMonAbstractRequester requester) {
						// Only the column prototype of the connector type's defaults is used; the
						// other outputs are discarded.
						MonColumnarAddressModel.TakeTypedDefaults(requester.ConnectorType, MonPrototypeSettings.DeepWithValidation, out IMonColumnarAddressPrototype prototypeColumn, out _, out _, out _);
						prototype = prototypeColumn;
					}
				} else {
					prototype = item.Model.DataAddress?.GetPrototype(MonPrototypeSettings.DeepWithValidation);
				}
				// Cases are tested in order, so a prototype that implements several of these
				// interfaces gets the first listed editor.
				switch(prototype) {
					case IMonModbusDataAddressPrototype modbus:
						model = new MonModbusDataAddressEditorViewModel();
						break;
					case IMonOpcUaClientDataAddressPrototype opc:
						model = new MonOpcUaClientAddressEditorViewModel();
						break;
					case IMonIOADataAddressPrototype iec:
						model = new MonIEC60870AddressEditorViewModel();
						break;
					case IMonS7DataAddress s7:
						model = new MonS7AddressEditorViewModel();
						break;
					case IMonCommonSnmpRequestDataAddress snmp:
						model = new MonSnmpAddressEditorViewModel();
						break;
					case IMonInfluxConnectorTagAddressPrototype influxAddress:
						model = new MonInfluxConnectorAddressEditorViewModel() {
							Title = "InfluxDB Address Editor"
						};
						((MonInfluxConnectorAddressEditorViewModel)model).SetBound(this);
						// The Influx editor is given a wrapper around the prototype instead of the
						// prototype itself, and it is bound to this view model.
						prototype = new MonInfluxConnectorAddressWrapper((MonInfluxConnectorTagAddressPrototype)prototype);
						break;
					case IMonConnectorAddressPrototype connectorAddress:
						IMonAbstractRequester requester = item.Model.Device as IMonAbstractRequester;
						model = new MonRequesterAddressEditorViewModel(requester);
						break;
					default:
						break;
				}

				if(model == null) {
					return;
				}

				// The editor is disposed after the dialog closes; the address is written back only
				// on Ok.
				using(model) {
					model.InitializeUnknown(prototype);
					if(await MonInteractions.ShowTagAddressEditorWindow.Handle(model) == MonEditorDialogResult.Ok) {
						item.Model.SetDataAddress(model.GetResult());
					}
				}
			}
		}
		/// <summary>
		/// Enabled when a tag item is selected and it has either a device or an address. Switch
		/// drops the previous tag's stream whenever the selection changes.
		/// </summary>
		private IObservable<Boolean> EditAddressCanExecute() {
			return this
					.WhenAnyValue(
					x => x.SelectedObject,
					so => so as MonTagItemViewModel
					)
					.Select(x => {
						if(x is not null) {
							return x.Model.WhenAnyValue(y => y.Device, y => y.DataAddress, (IMonDeviceBase device, IMonDataAddressBase address) => device != null || address != null);
						} else {
							return Observable.Return(false);
						}
					}).Switch();
		}
		public ICommand EditAddressCommand {
			get => _editAddressCommand;
			private set => this.RaiseAndSetIfChanged(ref _editAddressCommand, value);
		}
		#endregion
	}
}
