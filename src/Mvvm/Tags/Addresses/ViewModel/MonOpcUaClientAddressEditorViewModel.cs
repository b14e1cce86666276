/*
 * Edits an OPC UA client data address that can be one of four prototype kinds: GUID, numeric,
 * string or opaque. On initialization it creates a new prototype with deep validation for each
 * kind. It then swaps in the model itself for the kind that matches the model's runtime type and
 * selects that kind. The user changes kind through SelectedAddressType, and Result and GetResult
 * return the prototype of the selected kind. Values entered for the other kinds are kept but not
 * returned. InitializeCore has to run before Result is read, because the prototypes are null until
 * then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Utils;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Devices.OpcUaClient.Addresses;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel
{

	/// <summary>
	/// Keeps one prototype per kind at the same time, so switching kind back and forth keeps what
	/// was entered for each one.
	/// </summary>
	public class MonOpcUaClientAddressEditorViewModel : MonViewModelBase<IMonOpcUaClientDataAddressPrototype>, IMonDataAddressEditorViewModel
	{

		private MonOpcUaClientDataAddressType _selectedAddressType;
		private MonOpcUaClientGuidDataAddressPrototype _guidAddress;
		private MonOpcUaClientNumericDataAddressPrototype _numericAddress;
		private MonOpcUaClientStringDataAddressPrototype _stringAddress;
		private MonOpcUaClientOpaqueDataAddressPrototype _opaqueAddress;

		protected override void InitializeCore(IMonOpcUaClientDataAddressPrototype model)
		{
			base.InitializeCore(model);

			// A new GUID address starts with a freshly generated Guid instead of an empty value.
			GuidAddress = new MonOpcUaClientGuidDataAddressPrototype(MonPrototypeSettings.DeepWithValidation) { Address = Guid.NewGuid() };
			NumericAddress = new MonOpcUaClientNumericDataAddressPrototype(MonPrototypeSettings.DeepWithValidation);
			StringAddress = new MonOpcUaClientStringDataAddressPrototype(MonPrototypeSettings.DeepWithValidation);
			OpaqueAddress = new MonOpcUaClientOpaqueDataAddressPrototype(MonPrototypeSettings.DeepWithValidation);

			// These four checks are separate ifs. A model that matches none of them leaves
			// SelectedAddressType at its current value, which is the enum default on first
			// initialization.
			if (Model is MonOpcUaClientGuidDataAddressPrototype guidAddress)
			{
				GuidAddress = guidAddress;
				SelectedAddressType = MonOpcUaClientDataAddressType.Guid;
			}

			if (Model is MonOpcUaClientNumericDataAddressPrototype numericAddress)
			{
				NumericAddress = numericAddress;
				SelectedAddressType = MonOpcUaClientDataAddressType.Numeric;
			}

			if (Model is MonOpcUaClientStringDataAddressPrototype stringAddress)
			{
				StringAddress = stringAddress;
				SelectedAddressType = MonOpcUaClientDataAddressType.String;
			}

			if (Model is MonOpcUaClientOpaqueDataAddressPrototype opaqueAddress)
			{
				OpaqueAddress = opaqueAddress;
				SelectedAddressType = MonOpcUaClientDataAddressType.Opaque;
			}
		}

		public MonOpcUaClientGuidDataAddressPrototype GuidAddress
		{
			get => _guidAddress;
			private set => this.RaiseAndSetIfChanged(ref _guidAddress, value);
		}

		public MonOpcUaClientNumericDataAddressPrototype NumericAddress
		{
			get => _numericAddress;
			private set => this.RaiseAndSetIfChanged(ref _numericAddress, value);
		}

		public MonOpcUaClientStringDataAddressPrototype StringAddress
		{
			get => _stringAddress;
			private set => this.RaiseAndSetIfChanged(ref _stringAddress, value);
		}

		public MonOpcUaClientOpaqueDataAddressPrototype OpaqueAddress
		{
			get => _opaqueAddress;
			private set => this.RaiseAndSetIfChanged(ref _opaqueAddress, value);
		}

		public MonOpcUaClientDataAddressType SelectedAddressType
		{
			get => _selectedAddressType;
			set
			{
				this.RaiseAndSetIfChanged(ref _selectedAddressType, value);

				// Runs on every assignment, even when the value is unchanged, so setting the same
				// kind again still clears the validation errors.
				ClearErrors();
			}
		}
		
		/// <summary>
		/// Rebuilt on every read: each call returns a new list of every data type, sorted by
		/// display text, with each item carrying its data type value.
		/// </summary>
		public List<MonComboBoxItemViewModel> SupportedDataTypes => MonDataType.DataTypes
			.Select(x => new MonComboBoxItemViewModel(MonDataAddressEditorUtils.GetDisplayString(x.Value), x.Value))
			.OrderBy(x=>x.DisplayText)
			.ToList();

		public IMonOpcUaClientDataAddressPrototype Result
		{
			get
			{
				switch (SelectedAddressType)
				{
					case MonOpcUaClientDataAddressType.Guid:
						return GuidAddress;
					case MonOpcUaClientDataAddressType.Numeric:
						return NumericAddress;
					case MonOpcUaClientDataAddressType.String:
						return StringAddress;
					case MonOpcUaClientDataAddressType.Opaque:
						return OpaqueAddress;
					default:
						// Any value outside the four handled kinds throws here.
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		public IMonDataAddressPrototype GetResult()
		{
			// Returns Result through the non-generic prototype interface that
			// IMonDataAddressEditorViewModel requires.
			return Result;
		}
	}

}
