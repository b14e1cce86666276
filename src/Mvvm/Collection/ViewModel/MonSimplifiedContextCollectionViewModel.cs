/*
 * Base for flat, editable collections tracked under a tree node, with the clipboard container
 * typed as MonStrongPath. Search is off and every item passes the criteria. Copy, cut and paste
 * are disabled by can-execute observables that emit a single false. The two paste cores and
 * GetClipboardContainer throw NotSupportedException. All of them are sealed, so derived classes
 * cannot re-enable the clipboard. The copy and cut data resolvers are not overridden here and keep
 * whatever the base class provides.
 */
using System.Reactive.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using System;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    // Simplified 컬렉션 베이스 (엔티티)
    // 계통구조가 아니고
    // Context 별로 관리하는 항목인 경우
    // 예: ReportPageBackgrounds
    public abstract class MonSimplifiedContextCollectionViewModel<TBoundViewModel, TItemViewModel, TModel, TItemId, TItemModel> : MonTrackedCollectionViewModel<TBoundViewModel, TItemViewModel, TModel, TItemId, TItemModel>
        where TItemId : MonIdBase
        where TItemModel : IMonSummaryTrackingObject, IMonUniqueObject<TItemId> 
        where TItemViewModel : MonViewModelBase<TItemModel>, IMonCollectionItemViewModelBase, IMonIndexInfoProvider
        where TModel : IMonSummaryTrackingObject, IMonHierarchicalNode<TItemModel>
    {
        protected override bool DefaultIsEditable => true;

        /// <summary>
        /// Every item passes, matching the disabled search below.
        /// </summary>
        protected override Func<TItemViewModel, bool> CheckSearchCriteriaFunction
            => x => true;

        protected override Func<bool> IsSearchEnabled
            => () => false;
        /// <summary>
        /// No clipboard container exists, so any call here fails with NotSupportedException.
        /// </summary>
        protected sealed override MonStrongPath GetClipboardContainer()
        {
            throw new NotSupportedException();
        }

        protected sealed override IObservable<bool> CopyItemsCanExecute()
        {
            return Observable.Return(false);
        }

        /// <summary>
        /// Throws because copy is never executable; it can only be reached if the command is
        /// invoked despite its false can-execute.
        /// </summary>
        protected sealed override Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCopyCore(IMonTrackingObject sourceContainer, MonClipboardData<MonStrongPath, MonContextCollectionClipboardModel<TItemModel, TItemId>> clipboard)
        {
            throw new NotSupportedException();
        }

        protected sealed override IObservable<bool> CutCanItemsExecute()
        {
            return Observable.Return(false);
        }

        /// <summary>
        /// Throws for the same reason, since the cut command stays disabled.
        /// </summary>
        protected sealed override Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCutCore(IMonTrackingObject container, MonClipboardData<MonStrongPath, MonContextCollectionClipboardModel<TItemModel, TItemId>> clipboard)
        {
            throw new NotSupportedException();
        }

        protected sealed override IObservable<bool> PasteItemsCanExecute()
        {
            return Observable.Return(false);
        }
    }
}
