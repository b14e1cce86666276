/*
 * Backs the value-converter editor dialog. Initialization first works out which converter kinds
 * the data type allows, then keeps one prototype of each kind: the incoming one in its own slot
 * and new ones in the others. Switching SelectedConverterType therefore never discards the edited
 * converter, and Result returns the prototype for the current selection. The call order matters:
 * the null-prototype branch of PrepareConverters picks its default from the flags that
 * ComputeCheckboxStates has just set.
 */
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.ValueConverter.Model;
using Briretec.Mos.Core.Converters;
using Briretec.Mos.Core.Converters.BooleanInversion;
using Briretec.Mos.Core.Converters.Divider;
using Briretec.Mos.Core.Converters.Scaling;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;
using ReactiveUI;
using System;

namespace Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel
{
	public class
		MonConverterEditorViewModel : MonViewModelBase<MonConverterEditorModel>, IMonConverterEditorViewModel
	{
		protected override void InitializeCore(MonConverterEditorModel model)
		{
			base.InitializeCore(model);
			this.ComputeCheckboxStates(model.ConvertedDataType);
			this.PrepareConverters(model.Converter);
		}

		/// <summary>
		/// Numeric types, numeric arrays included, allow divide and scale; booleans allow only
		/// logical inversion; a null type allows all three. Any other type leaves the flags
		/// untouched, which is false on a fresh instance.
		/// </summary>
		protected void ComputeCheckboxStates(MonDataType dataType)
		{
			if (dataType != null)
			{
				if (dataType.IsNumberOrNumericArray)
				{
					this.IsDivideEnabled = true;
					this.IsScaleEnabled = true;
					this.IsBoolInversionEnabled = false;
				}
				else if (dataType is MonBooleanDataType)
				{
					this.IsDivideEnabled = false;
					this.IsScaleEnabled = false;
					this.IsBoolInversionEnabled = true;
				}
			}
			else
				this.IsDivideEnabled = this.IsBoolInversionEnabled = this.IsScaleEnabled = true;
			return;
		}

		/// <summary>
		/// Tests the prototype against the three supported kinds in turn. A non-null prototype of
		/// any other kind throws NotSupportedException.
		/// </summary>
		protected void PrepareConverters(IMonValueConverterPrototype prot)
		{
			MonLinearScaleValueConverterPrototype scaleConverter = prot as MonLinearScaleValueConverterPrototype;
			if (scaleConverter != null)
			{
				this.ScaleConverter = scaleConverter;
				this.DivideConverter = new MonDivideValueConverterPrototype(MonPrototypeSettings.DeepWithValidation);
				this.LogicalNotConverter =
					new MonLogicalNotValueConverterPrototype(MonPrototypeSettings.DeepWithValidation);
				this.SelectedConverterType = MonValueConverterType.Scale;
				return;
			}

			MonDivideValueConverterPrototype divideConverter = prot as MonDivideValueConverterPrototype;
			if (divideConverter != null)
			{
				this.DivideConverter = divideConverter;
				this.ScaleConverter = new MonLinearScaleValueConverterPrototype(MonPrototypeSettings.DeepWithValidation);
				this.LogicalNotConverter =
					new MonLogicalNotValueConverterPrototype(MonPrototypeSettings.DeepWithValidation);
				this.SelectedConverterType = MonValueConverterType.Divide;
				return;
			}

			MonLogicalNotValueConverterPrototype logicalNotConverter = prot as MonLogicalNotValueConverterPrototype;
			if (logicalNotConverter != null)
			{
				this.LogicalNotConverter = logicalNotConverter;
				this.DivideConverter = new MonDivideValueConverterPrototype(MonPrototypeSettings.DeepWithValidation);
				this.ScaleConverter = new MonLinearScaleValueConverterPrototype(MonPrototypeSettings.DeepWithValidation);
				this.SelectedConverterType = MonValueConverterType.LogicalNot;
				return;
			}
			else
			{
				// With no prototype, the default kind is the first enabled one, checked in the
				// order divide, scale, inversion. For example, a boolean type enables only
				// inversion, so LogicalNot is chosen; a null type enables all three, so Divide is
				// chosen; a type that is neither numeric nor boolean enables none, so the
				// selection is None.
				if (prot == null)
				{
					this.DivideConverter = new MonDivideValueConverterPrototype(MonPrototypeSettings.DeepWithValidation);
					this.ScaleConverter =
						new MonLinearScaleValueConverterPrototype(MonPrototypeSettings.DeepWithValidation);
					this.LogicalNotConverter =
						new MonLogicalNotValueConverterPrototype(MonPrototypeSettings.DeepWithValidation);
					if (this.IsDivideEnabled)
						this.SelectedConverterType = MonValueConverterType.Divide;
					else if (this.IsScaleEnabled)
						this.SelectedConverterType = MonValueConverterType.Scale;
					else if (this.IsBoolInversionEnabled)
						this.SelectedConverterType = MonValueConverterType.LogicalNot;
					else
						this.SelectedConverterType = MonValueConverterType.None;
					return;
				}

				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Starts at None. Setting it raises a ReactiveUI property-change notification, so the view
		/// follows the selection.
		/// </summary>
		private MonValueConverterType _selectedConverterType = MonValueConverterType.None;

		public MonValueConverterType SelectedConverterType
		{
			get => this._selectedConverterType;
			set => this.RaiseAndSetIfChanged(ref this._selectedConverterType, value);
		}

		/// <summary>
		/// The three enable flags have private setters and are written only by
		/// ComputeCheckboxStates.
		/// </summary>
		public bool IsScaleEnabled { get; private set; }

		public bool IsDivideEnabled { get; private set; }

		public bool IsBoolInversionEnabled { get; private set; }

		/// <summary>
		/// PrepareConverters fills all three slots before it returns normally, so none is null
		/// after initialization.
		/// </summary>
		public MonDivideValueConverterPrototype DivideConverter { get; private set; }

		public MonLinearScaleValueConverterPrototype ScaleConverter { get; private set; }

		public MonLogicalNotValueConverterPrototype LogicalNotConverter { get; private set; }

		public IMonValueConverterPrototype Result
		{
			get
			{
				// None falls to the default branch and throws ArgumentOutOfRangeException, so
				// Result must be read only after a converter kind has been selected.
				switch (this.SelectedConverterType)
				{
					case MonValueConverterType.LogicalNot:
						return this.LogicalNotConverter;
					case MonValueConverterType.Divide:
						return this.DivideConverter;
					case MonValueConverterType.Scale:
						return this.ScaleConverter;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}
	}
}
