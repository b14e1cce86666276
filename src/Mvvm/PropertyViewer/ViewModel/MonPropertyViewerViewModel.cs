/*
 * Base view model for a property viewer that follows an owner's selection stream and rebuilds
 * categorized editor pages when the selected model's type changes. Each selection first goes
 * through BuildEditors, which groups the type's GUI-editable properties by category into page view
 * models, and then sets SelectedObject and its title. GeneratePropertyEditor uses the editor
 * builder created in BuildEditors, so BuildEditors must run first. Subclasses supply page markup,
 * may supply per-property enablers, and can observe the selected model through
 * GenerateModelSelector.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
	internal static class MonPropertyViewerViewModelCache
	{
		public static readonly Dictionary<Type, IEnumerable<MonPropertyPageViewModel>> CategoriesCache = new();
	}

	public abstract class MonPropertyViewerViewModel : MonViewModelBase<IObservable<IMonViewModelBase>>, IMonPropertyViewerViewModel
	{
		private IMonViewModelBase? _selectedObject;
		private Type? _currentType;
		private MonStandardEditorBuilderBase? _builder;
		private MonOrderedObservableCollection<MonPropertyPageViewModel>? _pages;
		private MonPropertyPageViewModel? _specialPage;
		private bool _isMultiPage;
		private string? _title;
		private bool _showTitle;

		protected virtual bool ShouldDisplayLabels => true;
		public MonOrderedObservableCollection<MonPropertyPageViewModel>? Pages { get => _pages; private set => this.RaiseAndSetIfChanged(ref _pages, value); }

		/// <summary>
		/// The title is recomputed on every set; a selection without a model clears it to an empty
		/// string.
		/// </summary>
		public virtual IMonViewModelBase? SelectedObject { get => _selectedObject; set
			{
				this.RaiseAndSetIfChanged(ref _selectedObject, value);
				if (SelectedObject?.UnknownModel == null)
				{
					Title = string.Empty;
					return;
				}
				Title = MonMosUtils.GetDisplayName(SelectedObject.UnknownModel.GetType(), false);
			}
		}

		public Type? CurrentType => _currentType;
		public MonPropertyPageViewModel? SpecialPage { get => _specialPage; private set => this.RaiseAndSetIfChanged(ref _specialPage, value); }
		public bool IsMultiPage { get => _isMultiPage; private set => this.RaiseAndSetIfChanged(ref _isMultiPage, value); }
		public virtual bool ShowTitle { get => _showTitle; set => this.RaiseAndSetIfChanged(ref _showTitle, value); }
		public string? Title { get => _title; private set => this.RaiseAndSetIfChanged(ref _title, value); }

		public override void Dispose()
		{
			base.Dispose();
			Pages?.Dispose();
		}

		protected override void InitializeCore(IObservable<IMonViewModelBase> model)
		{
			base.InitializeCore(model);
			model.Subscribe(OwnerSelectionChanged);
		}

		/// <summary>
		/// Editors are built before SelectedObject changes, so the pages already match the new type
		/// when the selection change is raised. A null selection leaves the previous pages in
		/// place, because BuildEditors ignores a null type.
		/// </summary>
		private void OwnerSelectionChanged(IMonViewModelBase? selectedObject)
		{
			var type = selectedObject?.UnknownModel?.GetType();
			BuildEditors(type);
			SelectedObject = selectedObject;
		}

		/// <summary>
		/// Emits the chosen property of the selected model while the selection is an
		/// IMonKnownViewModel of TModel, and default otherwise. Switch drops the previous model's
		/// subscription, so only the current selection's values flow.
		/// </summary>
		protected IObservable<TValue?> GenerateModelSelector<TModel, TValue>(Expression<Func<TModel, TValue?>> expression) where TModel : class
		{
#pragma warning disable CA1034
			return this.WhenAnyValue(x => x.SelectedObject, (IMonViewModelBase? so) => so as IMonKnownViewModel<TModel>).
#pragma warning restore CA1034
				Select(x =>
					{
						if (x == null)
							return Observable.Return<TValue?>(default);
						return x.Model.WhenAnyValue(expression);
					}).Switch();
		}

		/// <summary>
		/// Passed to the typed builder as a callback; returning null here gives no enabler.
		/// </summary>
		protected virtual IObservable<bool>? GetStandardEnabler(MonPropertyPageViewModel page, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property)
		{
			return null;
		}

		/// <summary>
		/// Clearing _currentType defeats the same-type check in BuildEditors, which forces a full
		/// rebuild for the current type.
		/// </summary>
		public void RebuildEditors()
		{
			if (_currentType == null)
				return;
			var type = _currentType;
			_currentType = null;
			BuildEditors(type);
		}

		public void BuildEditors(Type? type)
		{
			if (type == null)
				return;
			// Selecting another object of the same type keeps the existing pages and builder.
			if (_currentType != type)
			{
				_currentType = type;
				Pages?.Dispose();
				SpecialPage?.Dispose();
				SpecialPage = null;
				_builder = MonStandardEditorBuilderBase.CreateTypedBuilder(type, ShouldDisplayLabels, GetStandardEnabler);
				var categories = new List<MonPropertyPageViewModel>();
				var propMap = MonObjectMetadata.GetPropertiesMap(type, true, out _);
				var pdc = TypeDescriptor.GetProperties(type);
				var orderedList = MonObjectMetadata.GetPropertiesOrderedList(type);
				// Only properties with a GUI editor are kept and sorted by Order. GroupBy keeps
				// that order inside each group, and groups are sorted by category
				// case-insensitively, so "b", "A" become pages "A", "b".
				foreach (var prop in propMap.Select(pair => new MonPropertyViewerPropertyInfo(pair.Value, pdc.Find(pair.Key, false)!, orderedList.IndexOf(pair.Key))).Where(x => x.Metadata.HasGuiEditor).OrderBy(x => x.Order).GroupBy(x => x.Descriptor.Category).OrderBy(x => x.Key, StringComparer.OrdinalIgnoreCase))
				{
					var page = new MonPropertyPageViewModel { Title = prop.Key };
					var modelInfo = new MonPropertyViewerObjectInfo(type, prop.ToList(), false);
					page.SetBound(this);
					page.Initialize(modelInfo);
					// GroupBy yields at most one "*" group, which becomes SpecialPage and stays
					// out of Pages.
					if (prop.Key == "*")
						SpecialPage = page;
					else
						categories.Add(page);
				}

				if (categories.Count > 0)
				{
					Pages = new MonOrderedObservableCollection<MonPropertyPageViewModel>(categories);
					// Two or more category pages set IsMultiPage; a single page clears it.
					IsMultiPage = Pages.Count > 1;
				}
			}
		}

		public abstract void GeneratePageMarkup(MonPropertyPageViewModel page);

		/// <summary>
		/// Editors are created into a temporary list, so rows receive them only when the builder
		/// reports success.
		/// </summary>
		public virtual void GeneratePropertyEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property, List<MonPropertyRow> rows, int editorCount)
		{
			var temp = new List<MonPropertyRow>();
			if (_builder!.TryCreateStandardEditor(bound, model, property, temp))
			{
				rows.AddRange(temp);
			}
		}
	}
}
