/*
 * Builds the property list for group-action triggers. Collections are created as
 * MonGATriggerCollectionViewModel over the stored context, each page gets
 * `CreatedBlocksMarkup(1)`, and only the Source property of MonGroupActionExpressionDataTrigger
 * gets a custom editor. That editor is a text field showing the tag path joined with ".",
 * refreshed whenever Source changes. Text typed into it is checked against the context before it
 * is stored. The editor's command follows the selected item's EditDataSourceCommand.
 */
using System.Diagnostics.CodeAnalysis;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyList.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Triggers.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Client.ObjectModel;
using Briretec.Mos.Client.Runtime;
using Briretec.Mos.Core;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.Utils;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using static Briretec.Mos.Administrator.Mvvm.PropertyViewer.MonStandardEditorBuilderBase;

namespace Briretec.Mos.Administrator.Mvvm.Triggers.Model
{
	public class MonGATriggerPropertyListAdapter : MonPropertyListAdapter<MonGATriggerCollectionViewModel>
	{
		#region Fields

		private readonly IMonContext _context;

		#endregion

		#region Constructors
		public MonGATriggerPropertyListAdapter([NotNull] IObservable<IMonViewModelBase> selector, [NotNull] IMonContext context, IObservable<bool> enabler) : base(selector, enabler)
		{
			// The context is required because both the collection factory and the Source setter
			// resolve objects through it, so a null is rejected at construction.
			_context = context ?? throw new ArgumentNullException(nameof(context));
		}
		#endregion

		/// <summary>
		/// Each call builds a new collection bound to the same context; the property-list argument
		/// is not used.
		/// </summary>
		public override Func<IMonPropertyListViewModel, MonGATriggerCollectionViewModel> CreateCollection { get => x => new MonGATriggerCollectionViewModel(_context); }

		#region GeneratePageMarkup

		private void GeneratePageMarkupHandler(MonPropertyPageViewModel page)
		{
			page.CreatedBlocksMarkup(1);
		}

		public override Action<MonPropertyPageViewModel> GeneratePageMarkup => GeneratePageMarkupHandler;

		#endregion

		#region GenerateCustomEditor

		private MonPropertyRow CreateDataSourceEditor(IMonPropertyListViewModel propertyList, MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
		{
			var rowViewModel = new MonPropertyRow
			{
				CreateDisplayTextLabel(bound, property)
			};

			var editor = new MonPropertyViewerTextFieldViewModel<MonGroupActionExpressionDataTrigger>
			{
				Content = "..."
			};
			editor.SetBound(bound);

			// Switch makes the editor follow whichever object is currently selected: on each
			// selection change it drops the previous item's command stream and subscribes to the
			// new item's EditDataSourceCommand. Any selection that is not a
			// MonGATriggerItemViewModel gets MonAdminUtils.BlockedCommand instead.
			var editorCanExecuteObservable =
				propertyList
					.WhenAnyValue(x => x.SelectedObject)
					.Select(
						x =>
							x is MonGATriggerItemViewModel viewModel
								? viewModel.WhenAnyValue(y => y.EditDataSourceCommand)
								: Observable.Return(MonAdminUtils.BlockedCommand))
					.Switch();

			// Source is shown as an empty string when it is null and otherwise as its path with
			// "." separators; the notifier emits Unit on every Source change so the text is
			// re-read.
			var accessor = new MonInputPropertyAccessor<MonGroupActionExpressionDataTrigger, string>(
				notifier: e => from originalAlarm in e.WhenAnyValue(x => x.Source)
									select Unit.Default,
				getSelector: e => e.Source == null ? string.Empty : e.Source.GetTagObviousPath("."),
				set: (e, v) =>
				{
					// Blank or whitespace-only text is refused with an exception rather than
					// clearing Source, so Source keeps its previous value.
					if (string.IsNullOrWhiteSpace(v))
					{
						throw new InvalidOperationException("The path to the tag cannot be empty");
					}

					var weakPath = v.GetWeakPathToTag(".");
					// The lookup only checks that a MonTag exists at that path in _context; a
					// failed check throws before assignment. What gets stored is the weak path,
					// not the object found.
					if (weakPath.FindSimilarObject<MonTag>(_context) == null)
					{
						throw new InvalidOperationException("The tag could not be found on the specified path");
					}

					e.Source = weakPath;
				},
				commandObservable: editorCanExecuteObservable);

			editor.Initialize(accessor);

			rowViewModel.Add(editor);

			return rowViewModel;
		}
		private void GeneratePropertyEditorHandler(IMonPropertyListViewModel propertyList, MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property, List<MonPropertyRow> rows, int editorCount)
		{
			// Only the Source property adds a row here; any other property name leaves rows
			// unchanged.
			switch (property.Descriptor.Name)
			{
				case nameof(MonGroupActionExpressionDataTrigger.Source):
					rows.Add(CreateDataSourceEditor(propertyList, bound, property));
					break;
			}
		}

		public override Action<IMonPropertyListViewModel, MonPropertyPageViewModel, MonPropertyViewerObjectInfo, MonPropertyViewerPropertyInfo, List<MonPropertyRow>, int> GenerateCustomEditor => GeneratePropertyEditorHandler; 
		#endregion
	}
}
