/*
 * A tree view model that keeps the object it is bound to and rejects a null bound in the
 * constructor. Bound returns that same object as object for users of IMonKnownBoundViewModel.
 */
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using System;

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    public abstract class MonTrackedTreeViewModel<TBound, TChildItemViewModel, TModel> :
        MonTreeViewModel<TChildItemViewModel, TModel>, IMonKnownBoundViewModel<TBound>
        where TChildItemViewModel : IMonTreeItemViewModelBase
        where TModel : IMonTrackingObject
    {
        protected MonTrackedTreeViewModel(TBound bound)
        {
            if (bound == null)
            {
                throw new ArgumentNullException(nameof(bound));
            }
            KnownBound = bound;
        }

        /// <summary>
        /// This is the same instance as KnownBound, set once at construction and never changed
        /// afterwards.
        /// </summary>
        public object Bound => KnownBound;

        public TBound KnownBound { get; }
    }
}
