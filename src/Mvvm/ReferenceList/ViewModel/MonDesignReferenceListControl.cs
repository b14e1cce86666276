/*
 * Closes the generic reference list types over modules, expressions and linked modules. The bundle
 * only forwards its arguments, and the item view model refuses to edit references, so the list can
 * show which modules an expression references but cannot change them.
 */
using System;
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ReferenceList.Model;
using Briretec.Mos.Administrator.Mvvm.ReferenceList.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;

namespace Briretec.Mos.Administrator.Mvvm.ReferenceList.ViewModel {
	public sealed class MonDesignReferenceListBundle : MonReferenceListBundle<MonModule, MonExpression, MonLinkedModule> {
		/// <summary>
		/// The parameters arrive in a different order than the base takes them, and they are
		/// reordered when forwarded.
		/// </summary>
		public MonDesignReferenceListBundle(IObservable<bool> enabler, Func<IEnumerable<MonModule>> getItems, IObservable<System.Reactive.EventPattern<IMonCollectionChangedArgs<MonModule>>> getItemsChanged, Func<MonExpression, MonModule, bool> isChecked, IObservable<MonExpression> referenceOwnerChanged, Func<MonLinkedModule, MonModule> takeModelFromReference) : base(enabler, getItems, getItemsChanged, referenceOwnerChanged, takeModelFromReference, isChecked) {
		}
	}

	public sealed class MonDesignReferenceListItemViewModel : MonReferenceListItemViewModel<MonModule, MonExpression, MonLinkedModule> {
		/// <summary>
		/// Reached from the IsSelected setter whenever an owner is set, so toggling a row here
		/// throws NotSupportedException.
		/// </summary>
		protected override void AddReferenceTo(MonExpression owner) {
			throw new NotSupportedException();
		}

		protected override void RemoveReferenceFrom(MonExpression owner) {
			throw new NotSupportedException();
		}
	}

	public class MonDesignReferenceListViewModel : MonReferenceListViewModel<MonDesignReferenceListItemViewModel, MonDesignReferenceListBundle, MonModule, MonExpression, MonLinkedModule> {
	}
}
