/*
 * Extends the property viewer with a value-converter editor. For a property named ValueConverter
 * it appends a text row that shows the converter's display text. Entered text is parsed into a
 * prototype, and blank text resets the converter. The row also exposes EditConverterCommand, which
 * opens the converter editor dialog for the selected object and applies the result on Ok.
 * InitializeCore creates the command, and Dispose disposes it after the base.
 */
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ValueConverter.Model;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Converters;
using Briretec.Mos.Core.ObjectModel;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel
{
	public abstract class MonValueConverterPropertyViewerViewModel : MonPropertyViewerViewModel
	{
		private ICommand _editConverterCommand;

		public override void Dispose()
		{
			base.Dispose();
			MonAdminUtils.DisposeCommand(this.EditConverterCommand);
		}

		protected override void InitializeCore(IObservable<IMonViewModelBase> model)
		{
			base.InitializeCore(model);
			// The command can execute only while EditConverterCanExecute reports that the
			// selection is a known view model of a converter owner.
			Func<Task> action = async () => { await this.EditConverterHandler(); };
			this.EditConverterCommand =
				ReactiveCommand.CreateFromTask(action, this.EditConverterCanExecute());
		}

		public override void GeneratePropertyEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model,
			MonPropertyViewerPropertyInfo property, List<MonPropertyRow> rows, int editorCount)
		{
			base.GeneratePropertyEditor(bound, model, property, rows, editorCount);
			// This runs after the base editors, so the converter row is added after their rows,
			// with NextBlock set on it.
			if (property.Descriptor.Name == "ValueConverter")
			{
				MonPropertyRow monPropertyRow = this.CreateValueConverterEditor(bound, property);
				monPropertyRow.NextBlock = true;
				rows.Add(monPropertyRow);
			}
		}

		private MonPropertyRow CreateValueConverterEditor(MonPropertyPageViewModel bound,
			MonPropertyViewerPropertyInfo property)
		{
			MonPropertyRow monPropertyRow = new MonPropertyRow();
			// A label is added only when ShouldDisplayLabels is true; the text field is always
			// added.
			if (this.ShouldDisplayLabels)
				monPropertyRow.Add(
					MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property));
			MonPropertyViewerTextFieldViewModel<IMonValueConverterOwner> propertyViewerTextFieldViewModel =
				new MonPropertyViewerTextFieldViewModel<IMonValueConverterOwner>()
				{
					Content = "..."
				};
			propertyViewerTextFieldViewModel.SetBound(bound);
			// Turns each SelectedObject change into a Unit, so the field rereads its text when the
			// selection moves to another owner.
			IObservable<Unit> selectionObservable = this
				.WhenAnyValue(x => x.SelectedObject).Select(
					so => so.UnknownModel as
						IMonValueConverterOwnerCollectionItemViewModel<IMonValueConverterOwner>).Select<
					IMonValueConverterOwnerCollectionItemViewModel<IMonValueConverterOwner>, Unit>(x =>
					Unit.Default);
			// The accessor takes a change signal that merges converter or display-text changes
			// with selection changes, a getter returning the display text or null when no
			// converter is set, a setter, and the edit command wrapped as a one-value observable.
			MonInputPropertyAccessor<IMonValueConverterOwner, string> propertyAccessor =
				new MonInputPropertyAccessor<IMonValueConverterOwner, string>(x =>
					Observable.Merge(x.WhenAnyValue(y => y.ValueConverter,
						y => y.ValueConverter.DisplayText,
						(conv, text) => ((IMonCommonDisplayTextPresenter)conv)?.DisplayText).Select(y =>
						Unit.Default), selectionObservable), x => ((IMonCommonDisplayTextPresenter)x.ValueConverter)?.DisplayText, (obj, txt) =>
				{
					// Empty or whitespace text clears the converter. Any other text is parsed with
					// deep validation settings, and the result is set as the owner's new
					// converter.
					if (string.IsNullOrWhiteSpace(txt))
					{
						obj.ResetValueConverter();
					}
					else
					{
						IMonValueConverterPrototype converter = MonValueConverterParser.Parse(txt,
							MonPrototypeSettings.DeepWithValidation);
						obj.SetValueConverter(converter);
					}
				}, null, Observable.Return(this.EditConverterCommand));
			propertyViewerTextFieldViewModel.Initialize(propertyAccessor);
			monPropertyRow.Add((IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel>)
				propertyViewerTextFieldViewModel);
			return monPropertyRow;
		}

		private async Task EditConverterHandler()
		{
			// Does nothing when the selection is not a known view model of a converter owner, the
			// same test that the can-execute observable applies.
			IMonKnownViewModel<IMonValueConverterOwner> selected = this.SelectedObject
				as IMonKnownViewModel<IMonValueConverterOwner>;
			if (selected != null)
			{
				MonConverterEditorViewModel viewModel = new MonConverterEditorViewModel();
				try
				{
					// The editor receives a prototype taken from the current converter, or null
					// when none is set; with null, the editor picks a default kind from the data
					// type.
					MonConverterEditorModel model =
						new MonConverterEditorModel(
							(IMonValueConverterPrototype)(object)((IMonTrackingObject)selected.Model.ValueConverter)
							?.GetPrototype(MonPrototypeSettings.DeepWithValidation), selected.Model.ConvertedDataType);
					viewModel.Initialize(model);
					var result =
						await MonInteractions.ShowConverterEditorDialog.Handle(
							viewModel);
					// Only an Ok result writes back. Any other result leaves the owner's converter
					// as it was.
					if (result == MonEditorDialogResult.Ok)
						selected.Model.SetValueConverter(viewModel.Result);
				}
				finally
				{
					// The editor view model is disposed both when the dialog completes and when it
					// throws.
					viewModel?.Dispose();
				}
			}
		}

		private IObservable<bool> EditConverterCanExecute()
		{
			return this.WhenAnyValue(x => x.SelectedObject).Select(
				so => so is IMonKnownViewModel<IMonValueConverterOwner>);
		}

		public ICommand EditConverterCommand
		{
			get => this._editConverterCommand;
			private set => this.RaiseAndSetIfChanged(ref this._editConverterCommand, value);
		}
	}
}
