/*
 * Turns a tracked context collection into an always-editable list without search or clipboard:
 * every CanExecute observable emits false, and both paste resolvers throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    public abstract class MonSimplifiedContextCollectionViewModel<TBoundViewModel, TItemViewModel, TModel, TItemModel>
        : MonTrackedCollectionViewModel<TBoundViewModel, TItemViewModel, TModel, TItemModel>
        where TItemViewModel : MonViewModelBase<TItemModel>, IMonCollectionItemViewModelBase
        where TModel : IMonSummaryTrackingObject, IMonHierarchicalNode<TItemModel>
        where TItemModel : IMonSummaryTrackingObject
    {
        /// <summary>
        /// Sealed, so derived collections cannot make themselves read-only.
        /// </summary>
        protected sealed override bool DefaultIsEditable => true;
        /// <summary>
        /// Accepts every item, so any filtering that still runs keeps the whole list.
        /// </summary>
        protected override Func<TItemViewModel, bool> CheckSearchCriteriaFunction
            => (field => true);

        protected override Func<bool> IsSearchEnabled
            => (() => false);

        protected override sealed IObservable<bool> CopyItemsCanExecute()
            => Observable.Return(false);

        /// <summary>
        /// Reached only if a paste runs even though PasteItemsCanExecute emits false.
        /// </summary>
        protected override sealed Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCopy(
            IList<MonContextCollectionClipboardModel> clipboard, IDictionary<string, object> bag)
            => throw new NotSupportedException();

        protected override sealed IObservable<bool> CutCanItemsExecute()
            => Observable.Return(false);

        /// <summary>
        /// Implements the abstract core that ResolvePasteAfterCut calls after its same-collection
        /// check, so derived classes need not supply it.
        /// </summary>
        protected override sealed Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCutCore(
            IList<MonContextCollectionClipboardModel> clipboard, IDictionary<string, object> bag)
            => throw new NotSupportedException();

        protected override sealed IObservable<bool> PasteItemsCanExecute()
            => Observable.Return(false);
    }
}
