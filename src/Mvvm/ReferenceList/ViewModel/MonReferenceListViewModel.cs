/*
 * Builds and maintains the rows of a reference list. On initialization it wraps each item from the
 * bundle in a new item view model whose bundle shares the list's owner stream, mapping and check
 * delegates. The rows go into a collection kept sorted by row Id. Later item additions, removals
 * and resets arrive on the main thread scheduler and are mirrored into that collection.
 */
using MoreLinq;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ReferenceList.Model;
using Briretec.Mos.Core.Utils;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.ReferenceList.ViewModel {
	public class MonReferenceListViewModel<TItemViewModel, TAdapter, TItemModel, TReferenceOwner, TReferenceItem> : MonPropertyViewerControlViewModel<TAdapter>, IMonReferenceListViewModel where TAdapter : MonPropertyViewerControlModel, IMonReferenceListBundle<TItemModel, TReferenceOwner, TReferenceItem> where TItemViewModel : IMonReferenceListItemViewModel, IMonKnownViewModel<MonReferenceListItemBundle<TItemModel, TReferenceOwner, TReferenceItem>>, new() {
		private IDisposable _itemsChangedSubscriber;
		private MonSortedObservableCollection<TItemViewModel, MonAlphanumericExpression> _items;
		private string _hint;

		/// <summary>
		/// Disposes the row collection and stops listening to item changes.
		/// </summary>
		public override void Dispose() {
			base.Dispose();
			Items?.Dispose();
			_itemsChangedSubscriber?.Dispose();
		}

		protected override void InitializeCore(TAdapter model) {
			base.InitializeCore(model);
			// The item view model type needs a parameterless constructor, so each row is created
			// first and then given its bundle through InitializeUnknown.
			TItemViewModel[] arr = Model.GetItems().Select(x =>
			                       {
				                       TItemViewModel viewModel = new TItemViewModel();
				                       MonReferenceListItemBundle<TItemModel, TReferenceOwner, TReferenceItem> bundle = new MonReferenceListItemBundle<TItemModel, TReferenceOwner, TReferenceItem>(x, model.ReferenceOwnerNotifier, model.TakeModelFromReference, model.IsChecked);
				                       viewModel.InitializeUnknown(bundle);
				                       return viewModel;
			                       })
			                       .ToArray();
			// Ordering uses the default comparer over each row's Id.
			Items = new MonSortedObservableCollection<TItemViewModel, MonAlphanumericExpression>(Comparer<MonAlphanumericExpression>.Default, x => x.Id, arr);
			// The subscription is made after Items is assigned, so a change notification never
			// finds it null.
			_itemsChangedSubscriber = Model.ItemsChangedNotifier.ObserveOn(RxApp.MainThreadScheduler).Subscribe(OnItemsChanged);
		}

		private void OnItemsChanged(System.Reactive.EventPattern<IMonCollectionChangedArgs<TItemModel>> args) {
			var arg = args.EventArgs;
			switch (arg.Mode) {
				case MonCollectionChangedMode.ItemAdded:
					foreach (var itemModel in arg.AffectedItems) {
						TItemViewModel viewModel = new TItemViewModel();
						MonReferenceListItemBundle<TItemModel, TReferenceOwner, TReferenceItem> bundle = new MonReferenceListItemBundle<TItemModel, TReferenceOwner, TReferenceItem>(itemModel, Model.ReferenceOwnerNotifier, Model.TakeModelFromReference, Model.IsChecked);
						viewModel.InitializeUnknown(bundle);
						Items.Add(viewModel);
					}

					break;
				case MonCollectionChangedMode.ItemRemoved:
					foreach (var itemModel in arg.AffectedItems) {
						// A removed item is located by reference identity of the row's subject;
						// items that have no row are skipped.
						var viewModel = Items.FirstOrDefault(x => (object)x.Model.Subject == (object)itemModel);
						if (viewModel != null) {
							Items.Remove(viewModel);
						}
					}

					break;
				case MonCollectionChangedMode.Reset:
					// Reset empties the rows rather than rereading GetItems.
					Items.Clear();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		public string Hint {
			get => _hint;
			set => this.RaiseAndSetIfChanged(ref _hint, value);
		}

		/// <summary>
		/// Replaced only during initialization, and bindings get a change notification at that
		/// point.
		/// </summary>
		public MonSortedObservableCollection<TItemViewModel, MonAlphanumericExpression> Items {
			get => _items;
			private set => this.RaiseAndSetIfChanged(ref _items, value);
		}
	}
}
