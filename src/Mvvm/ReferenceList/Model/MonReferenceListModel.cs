/*
 * Holds the delegates and streams a reference list needs: how to enumerate items, how to hear of
 * item changes, which owner is current, how to map a reference back to an item, and whether an
 * owner references an item. The list view model copies the per-owner parts into one item bundle
 * per item, so every row shares the same owner stream and mapping delegates.
 */
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;

namespace Briretec.Mos.Administrator.Mvvm.ReferenceList.Model {
	public class MonReferenceListBundle<TItemModel, TReferenceOwner, TReferenceItem> : MonPropertyViewerControlModel, IMonReferenceListBundle<TItemModel, TReferenceOwner, TReferenceItem> {
		/// <summary>
		/// Every argument except the enabler, which goes to the base, must be non-null or an
		/// ArgumentNullException names it; the items-changed stream is checked too, though it
		/// carries no NotNull mark.
		/// </summary>
		public MonReferenceListBundle(IObservable<bool> enabler, [NotNull] Func<IEnumerable<TItemModel>> getItems, IObservable<System.Reactive.EventPattern<IMonCollectionChangedArgs<TItemModel>>> getItemsChanged, [NotNull] IObservable<TReferenceOwner> referenceOwnerChanged, [NotNull] Func<TReferenceItem, TItemModel> takeModelFromReference, [NotNull] Func<TReferenceOwner, TItemModel, bool> isChecked) : base(enabler) {
			GetItems = getItems ?? throw new ArgumentNullException(nameof(getItems));
			ItemsChangedNotifier = getItemsChanged ?? throw new ArgumentNullException(nameof(getItemsChanged));
			IsChecked = isChecked ?? throw new ArgumentNullException(nameof(isChecked));
			ReferenceOwnerNotifier = referenceOwnerChanged ?? throw new ArgumentNullException(nameof(referenceOwnerChanged));
			TakeModelFromReference = takeModelFromReference ?? throw new ArgumentNullException(nameof(takeModelFromReference));
		}

		public Func<IEnumerable<TItemModel>> GetItems { get; }

		public IObservable<EventPattern<IMonCollectionChangedArgs<TItemModel>>> ItemsChangedNotifier { get; }

		public Func<TReferenceOwner, TItemModel, bool> IsChecked { get; }

		public IObservable<TReferenceOwner> ReferenceOwnerNotifier { get; }

		public Func<TReferenceItem, TItemModel> TakeModelFromReference { get; }
	}

	/// <summary>
	/// Per-row bundle: the item being shown plus the shared owner stream and delegates, with
	/// isChecked stored as CheckSelection.
	/// </summary>
	public class MonReferenceListItemBundle<TModel, TReferenceOwner, TReferenceItem> {
		public MonReferenceListItemBundle(TModel subject, IObservable<TReferenceOwner> referenceOwnerChanged, Func<TReferenceItem, TModel> takeModelFromReference, Func<TReferenceOwner, TModel, bool> isChecked) {
			// A null subject, owner stream or delegate throws at construction.
			Subject = subject ?? throw new ArgumentNullException(nameof(subject));
			ReferenceOwnerChanged = referenceOwnerChanged ?? throw new ArgumentNullException(nameof(referenceOwnerChanged));
			TakeModelFromReference = takeModelFromReference ?? throw new ArgumentNullException(nameof(takeModelFromReference));
			CheckSelection = isChecked ?? throw new ArgumentNullException(nameof(isChecked));
		}

		public TModel Subject { get; }

		public IObservable<TReferenceOwner> ReferenceOwnerChanged { get; }

		public Func<TReferenceItem, TModel> TakeModelFromReference { get; }

		public Func<TReferenceOwner, TModel, bool> CheckSelection { get; }
	}
}
