/*
 * Drives one checkable row of a reference list: it tracks the current owner from the bundle's
 * stream, works out whether the row's item is referenced, and keeps that flag in step with the
 * owner's child collection. User toggles of IsSelected become AddReferenceTo or
 * RemoveReferenceFrom calls on the current owner, while changes coming from the owner go through
 * SilentSelection so they never write back. The row's Id follows the item's ID and is announced
 * through EvaluateSorting so a sorted container can reposition the row.
 */
using System;
using System.Linq.Expressions;
using System.Reactive.Linq;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.ReferenceList.Model;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.ReferenceList.ViewModel {
	public abstract class MonReferenceListItemViewModel<TModel, TReferenceOwner, TReferenceItem> : MonViewModelBase<MonReferenceListItemBundle<TModel, TReferenceOwner, TReferenceItem>>, IMonReferenceListItemViewModel where TModel : IMonTextIdObject, IMonProvideObjectMetaInfo {
		private bool _isSelected;
		private IDisposable _nameSubscriber;
		/// <summary>
		/// While true, child-collection notifications are ignored; it is set only around the
		/// reference edits in the IsSelected setter.
		/// </summary>
		private bool _suspendReferenceHandling;
		private IDisposable _referenceOwnerSubscriber;
		private IDisposable _referenceItemsSubscriber;
		/// <summary>
		/// The owner last received; the IsSelected setter edits references only when this is
		/// non-null.
		/// </summary>
		private TReferenceOwner _actualReferenceOwner;
		private MonAlphanumericExpression _id;

		protected abstract void AddReferenceTo(TReferenceOwner owner);

		protected abstract void RemoveReferenceFrom(TReferenceOwner owner);

		public IMonIndexInfo Index { get; } = new MonHybridIndexInfo(1);

		public event EventHandler<MonEvaluateSortingEventArgs<MonAlphanumericExpression>> EvaluateSorting;

		public override void Dispose() {
			base.Dispose();
			_nameSubscriber?.Dispose();
			_referenceOwnerSubscriber?.Dispose();
			_referenceItemsSubscriber?.Dispose();
		}

		protected override void InitializeCore(MonReferenceListItemBundle<TModel, TReferenceOwner, TReferenceItem> bundle) {
			base.InitializeCore(bundle);
			// WhenAnyValue emits the current values on subscribe, so Id is filled in as soon as
			// the row is initialized.
			_nameSubscriber = GetIdObservable(bundle.Subject).Subscribe(OnIdChanged);
			_referenceOwnerSubscriber = bundle.ReferenceOwnerChanged.Subscribe(OnReferenceOwnerChanged);
		}

		/// <summary>
		/// Updates the flag and notifies bindings without touching the owner's references.
		/// </summary>
		private void SilentSelection(bool state) {
			_isSelected = state;
			this.RaisePropertyChanged(nameof(IsSelected));
		}

		private void OnReferenceOwnerChanged(TReferenceOwner value) {
			// The previous owner's child subscription is dropped first, so only the current
			// owner's collection drives the flag.
			_referenceItemsSubscriber?.Dispose();
			if (value != null) {
				if (value is IMonHierarchicalNode<TReferenceItem> cast) {
					var template = Observable.FromEventPattern<IMonCollectionChangedArgs<TReferenceItem>>(h => cast.ChildItemsChanged += h, h => cast.ChildItemsChanged -= h);
					_referenceItemsSubscriber = template.ObserveOn(RxApp.MainThreadScheduler).Subscribe(OnReferenceItemsChanged);
				}

				// Owners that are not hierarchical nodes still get this one-time check but no
				// later updates.
				bool newState = Model.CheckSelection(value, Model.Subject);
				SilentSelection(newState);
			}
			else {
				SilentSelection(false);
			}
			_actualReferenceOwner = value;
		}

		private void OnReferenceItemsChanged(System.Reactive.EventPattern<IMonCollectionChangedArgs<TReferenceItem>> args) {
			if (_suspendReferenceHandling)
				return;
			var arg = args.EventArgs;
			switch (arg.Mode) {
				case MonCollectionChangedMode.ItemAdded:
				case MonCollectionChangedMode.ItemRemoved:
					bool newState = args.EventArgs.Mode == MonCollectionChangedMode.ItemAdded;
					foreach (var x in arg.AffectedItems) {
						// Items are matched by reference identity after each reference is mapped
						// back to its model. An ItemAdded batch that contains this row's item
						// selects the row, and an ItemRemoved batch unselects it.
						if ((object)Model.TakeModelFromReference(x) == (object)Model.Subject) {
							SilentSelection(newState);
						}
					}

					break;
				case MonCollectionChangedMode.Reset:
					SilentSelection(false);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void OnIdChanged(MonValueChanging<MonAlphanumericExpression> changing) {
			MonEvaluateSortingEventArgs<MonAlphanumericExpression> args = null;
			// Handlers see the event twice with the same arguments: once before Id changes and
			// once after.
			if (EvaluateSorting != null) {
				args = new MonEvaluateSortingEventArgs<MonAlphanumericExpression>(changing.OldValue, changing.NewValue);
				EvaluateSorting(this, args);
			}

			Id = changing.NewValue;
			EvaluateSorting?.Invoke(this, args);
		}

		protected IObservable<MonValueChanging<MonAlphanumericExpression>> GetIdObservable(TModel model) {
			return this.WhenAnyValue(x => x.Model.Subject, x => x.Model.Subject.ID, (md, id) => {
				return new MonValueChanging<MonAlphanumericExpression>(Id, md.AlphanumericId);
			});
		}

		public MonAlphanumericExpression Id {
			get => _id;
			private set => this.RaiseAndSetIfChanged(ref _id, value);
		}

		public bool IsSelected {
			get => _isSelected;
			set {
				if (IsSelected == value)
					return;
				_isSelected = value;
				this.RaisePropertyChanged(nameof(IsSelected));
				if (_actualReferenceOwner == null)
					return;
				// The finally clears the suppression flag even when the override throws.
				try {
					_suspendReferenceHandling = true;
					if (IsSelected)
						AddReferenceTo(_actualReferenceOwner);
					else
						RemoveReferenceFrom(_actualReferenceOwner);
				}
				finally {
					_suspendReferenceHandling = false;
				}
			}
		}
	}
}
