/*
 * Shows the column set of a columnar address model as an editable list on a property page. Each
 * item view model wraps one column model and keeps a text form of it up to date. The collection
 * view model reads its items from Model.ColumnSetCollection, adds a column through Model.AddKey
 * using the value type given as the command parameter, and removes columns through
 * Model.RemoveTags. Copy, cut, paste and search are switched off. The adapter creates the
 * collection for the property list and supplies the grid layout for its pages.
 */
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyList.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Model;
using Briretec.Mos.Stores.DataConnectors.Addresses;
using ReactiveUI;
using Avalonia.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using MoreLinq;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel
{
    /// <summary>
    /// Wraps one column model; DisplayText holds the column rendered as text and follows changes to
    /// the model.
    /// </summary>
    public class MonColumnSetCollectionItemViewModel : MonCollectionItem<MonColumnarAddressColumnModelBase>
    {
		private string _displayText;

		public string DisplayText
		{
			get => _displayText;
			// RaiseAndSetIfChanged notifies bindings only when the new text differs, so a model
			// event that leaves the text unchanged causes no UI update.
			private set => this.RaiseAndSetIfChanged(ref _displayText, value);
		}

		protected override void InitializeCore(MonColumnarAddressColumnModelBase model)
		{
			base.InitializeCore(model);

			// Without this call the text would stay null until the model first raises a property
			// change.
			UpdateDisplayText();
		}

		protected override void ModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.ModelPropertyChanged(sender, e);

			// The event arguments are not inspected, so a change to any property rebuilds the
			// whole text.
			UpdateDisplayText();
		}

		private void UpdateDisplayText()
		{
			DisplayText = Model.AsText(MonExpressionDisplayOptions.Default);
		}

	}

	/// <summary>
	/// The two int type arguments only type the clipboard members below, and those members are all
	/// disabled or throw.
	/// </summary>
	public class MonColumnSetCollectionViewModel : MonCommonCollectionViewModel<
		MonColumnSetCollectionItemViewModel,
		MonColumnarAddressModel,
		MonColumnarAddressColumnModelBase,
		int,
		int>
	{
		protected override bool DefaultIsEditable => true;

		protected override IEnumerable<MonColumnarAddressColumnModelBase> GetItems()
		{
			// The model's own collection is returned here without making a copy.
			return Model.ColumnSetCollection;
		}

		protected override MonColumnSetCollectionItemViewModel CreateItemViewModel()
		{
			return new MonColumnSetCollectionItemViewModel();
		}

		protected override Task<MonResolveNewItemResult<MonColumnarAddressColumnModelBase>> ResolveCreateNewItem(object p)
		{
			// The command parameter has to be a MonExpressionValueType, and a parameter of any
			// other type makes this cast throw.
			var tag = (MonExpressionValueType) p;
			var addedReference = Model.AddKey(tag);
			// The column created by AddKey is returned as a completed task, so adding never waits
			// on anything.
			return Task.FromResult(new MonResolveNewItemResult<MonColumnarAddressColumnModelBase>(addedReference, false));
		}

		protected override Task<MonResolveDeleteItemsResult<MonColumnSetCollectionItemViewModel>> ResolveDeleteItems(
			IList<MonColumnSetCollectionItemViewModel> requiredItems)
		{
			// All selected columns are removed in a single call, and the same list is then
			// reported back as the deleted items.
			Model.RemoveTags(requiredItems.Select(x => x.Model));

			return Task.FromResult(new MonResolveDeleteItemsResult<MonColumnSetCollectionItemViewModel>(requiredItems, false));
		}

		protected override int GetClipboardContainer()
		{
			// Clipboard support is absent: every clipboard member either throws
			// NotSupportedException or reports that it cannot execute.
			throw new System.NotSupportedException();
		}

		protected override Task<MonResolveCopyDataResult<int>> ResolveCopyData(IList<MonColumnSetCollectionItemViewModel> requiredItems)
		{
			throw new System.NotSupportedException();
		}

		protected override IObservable<bool> CopyItemsCanExecute()
		{
			// Emits a single false, so the copy command reports that it cannot execute.
			return Observable.Return(false);
		}

		protected override Task<MonResolveCopyDataResult<int>> ResolveCutData(IList<MonColumnSetCollectionItemViewModel> requiredItems)
		{
			throw new System.NotSupportedException();
		}

		protected override IObservable<bool> CutCanItemsExecute()
		{
			return Observable.Return(false);
		}

		protected override Task<MonResolvePasteItemsResult<MonColumnarAddressColumnModelBase>> ResolvePasteAfterCopy(
			MonClipboardData<int, int> clipboard)
		{
			throw new System.NotSupportedException();
		}

		protected override Task<MonResolvePasteItemsResult<MonColumnarAddressColumnModelBase>> ResolvePasteAfterCut(
			MonClipboardData<int, int> clipboard)
		{
			throw new System.NotSupportedException();
		}

		protected override IObservable<bool> PasteItemsCanExecute()
		{
			return Observable.Return(false);
		}

		/// <summary>
		/// Every item matches the filter, and IsSearchEnabled returns false.
		/// </summary>
		protected override Func<MonColumnSetCollectionItemViewModel, bool> CheckSearchCriteriaFunction => x => true;

		protected override Func<bool> IsSearchEnabled => () => false;
	}


	public class MonColumnSetPropertyListAdapter : MonPropertyListAdapter<MonColumnSetCollectionViewModel>
	{
		public MonColumnSetPropertyListAdapter(IObservable<IMonViewModelBase> ownerSelector)
			: base(ownerSelector, null)
		{
		}

		/// <summary>
		/// Creates a new collection view model on each call and ignores the property list view
		/// model passed in.
		/// </summary>
		public override Func<IMonPropertyListViewModel, MonColumnSetCollectionViewModel> CreateCollection => x => new MonColumnSetCollectionViewModel();

		private void GeneratePageGridHandler(MonPropertyPageViewModel page)
		{
			// Builds the page grid through MonMarkupUtils, passing an auto-sized length, a
			// star-sized length and a spacing value of 10.
			MonMarkupUtils.CreatedBlocksMarkup(page, 1, GridLength.Auto, new GridLength(1, GridUnitType.Star), 10, false);
		}

		public override Action<MonPropertyPageViewModel> GeneratePageMarkup => GeneratePageGridHandler;

	}

}
