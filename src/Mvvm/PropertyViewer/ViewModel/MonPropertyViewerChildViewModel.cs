/*
 * Base for property-viewer children that hold a typed, non-null Bound object. They can also
 * observe which object the enclosing property viewer has selected.
 */
using System;
using System.Linq.Expressions;
using System.Reactive.Linq;
using ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel.Collections;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public abstract class MonPropertyViewerChildViewModel<TBound, TModel>: MonViewModelBase<TModel>, IMonPropertyViewerElementViewModel<TModel>
    {
        public void SetBound(TBound bound)
        {
            // A null bound is rejected, so KnownBound is null only until SetBound is first called.
            if(bound == null)
                throw new ArgumentNullException(nameof(bound));

            KnownBound = bound;
        }

        public object Bound => KnownBound;

        public TBound KnownBound
        {
            get;
            private set;
        }

        public IMonIndexInfo Index { get; } = new MonHybridIndexInfo(1);

        /// <summary>
        /// Emits the current SelectedObject of the viewer that FindBound returns, and again on
        /// every change. Subclasses may override this to take the selection from elsewhere.
        /// </summary>
        protected virtual IObservable<IMonViewModelBase> GetSelectedObjectObservable()
        {
            return
                this.FindBound<IMonPropertyViewerViewModel>()
                    .WhenAnyValue(x => x.SelectedObject);
        }
    }
}
