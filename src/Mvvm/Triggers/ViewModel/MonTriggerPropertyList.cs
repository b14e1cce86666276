/*
 * Extends the trigger property list with EditDataSourceCommand, which lets the user pick a new tag
 * for the selected data trigger. The command is created in InitializeCore and disposed together
 * with the list. It is enabled only while the selected object's UnknownModel is a MonDataTrigger.
 * Its handler opens the tag selector with the trigger's current source path. The new selection is
 * applied only when the dialog returns Ok.
 */
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyList.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Client.Runtime;
using Briretec.Mos.Core;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Tags;
using ReactiveUI;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Briretec.Mos.Administrator.Mvvm.Triggers.ViewModel
{
	public class MonTriggerPropertyList : MonPropertyListViewModel<MonTriggerCollectionViewModel>
	{
		private ICommand _editDataSourceCommand;

		public override void Dispose()
		{
			base.Dispose();
			MonAdminUtils.DisposeCommand(EditDataSourceCommand);
		}

		protected override void InitializeCore(MonPropertyListAdapter<MonTriggerCollectionViewModel> model)
		{
			base.InitializeCore(model);
			// The command is built here rather than in a constructor, so EditDataSourceCommand
			// stays null until initialization; the setter raises change notification so bindings
			// pick it up.
			EditDataSourceCommand = ReactiveCommand.CreateFromTask(async () => await EditDataSourceHandler(), EditDataSourceCanExecute());
		}

		private async Task EditDataSourceHandler()
		{
			// If the selection is not a trigger item or its model is not a data trigger, the
			// handler returns without doing anything.
			if (SelectedObject is MonTriggerItemViewModel tiViewModel)
			{
				if (tiViewModel.Model is MonDataTrigger dataTrigger)
				{
					var tcResult = await MonContextObjectSelectionTreeViewModel.ShowTagsSelector(tiViewModel.Model.Context, dataTrigger.Source.GetObjectPath());

					if (tcResult.Result == MonEditorDialogResult.Ok)
					{
						dataTrigger.SetDataSource(tcResult.Selection);
					}
				}
			}
		}
		private IObservable<bool> EditDataSourceCanExecute()
		{
			// Both the selection and the selected item's UnknownModel are observed, so the command
			// re-evaluates when either changes; a null selection yields false.
			return this.WhenAnyValue(x => x.SelectedObject, x => x.SelectedObject.UnknownModel, (selectedObject, model) => selectedObject?.UnknownModel is MonDataTrigger);
		}

		public ICommand EditDataSourceCommand
		{
			get => _editDataSourceCommand;
			private set => this.RaiseAndSetIfChanged(ref _editDataSourceCommand, value);
		}
	}
}
