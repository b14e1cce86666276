/*
 * Base for flat, editable collections whose item id and clipboard container types are both int.
 * Search is switched off: IsSearchEnabled always returns false, and the criteria accept every
 * item. Copy, cut and paste are shut off in two layers. The can-execute observables emit false, so
 * those commands stay disabled. The resolve methods throw NotSupportedException if they are
 * reached anyway. All of these are sealed, so a derived class cannot turn the clipboard back on.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    // Simplified 컬렉션 베이스 (엔티티)
    // 계통구조가 아니고
    // Context 별로도 관리하는 항목이 아닌 경우
    // 예: SampleSet
    public abstract class MonSimplifiedCollectionViewModel<TItemViewModel, TModel, TItemModel> : MonCommonCollectionViewModel<TItemViewModel, TModel, TItemModel, int, int>
        where TItemViewModel : MonViewModelBase<TItemModel>, IMonCollectionItemViewModelBase, IMonIndexInfoProvider
    {
        protected override bool DefaultIsEditable => true;

        /// <summary>
        /// Accepts every item; it matters only if the base applies criteria while search is
        /// disabled.
        /// </summary>
        protected override Func<TItemViewModel, bool> CheckSearchCriteriaFunction
            => x => true;

        protected override Func<bool> IsSearchEnabled
            => () => false;

        /// <summary>
        /// There is no clipboard container to give, so any call here fails.
        /// </summary>
        protected sealed override int GetClipboardContainer()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Observable.Return emits a single false and then completes, so the copy command never
        /// becomes executable.
        /// </summary>
        protected sealed override IObservable<bool> CopyItemsCanExecute()
        {
            return Observable.Return(false);
        }

        /// <summary>
        /// Reaching this means the copy command ran even though its can-execute was false.
        /// </summary>
        protected sealed override Task<MonResolveCopyDataResult<int>> ResolveCopyData(IList<TItemViewModel> requiredItems)
        {
            throw new NotSupportedException();
        }

        protected sealed override IObservable<bool> CutCanItemsExecute()
        {
            return Observable.Return(false);
        }

        protected sealed override Task<MonResolveCopyDataResult<int>> ResolveCutData(IList<TItemViewModel> requiredItems)
        {
            throw new NotSupportedException();
        }

        protected sealed override IObservable<bool> PasteItemsCanExecute()
        {
            return Observable.Return(false);
        }

        protected sealed override Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCopy(MonClipboardData<int, int> clipboard)
        {
            throw new NotSupportedException();
        }

        protected sealed override Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCut(MonClipboardData<int, int> clipboard)
        {
            throw new NotSupportedException();
        }
    }
}
