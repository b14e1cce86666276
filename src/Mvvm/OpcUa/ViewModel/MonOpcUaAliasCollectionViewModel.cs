/*
 * Adapts the OPC UA manager's alias list to the generic tracked collection view model. Items are
 * read from Model.Aliases, and create, delete and copy-paste requests go straight to the manager's
 * alias methods, each wrapped in an already completed task. Cut is reported as never executable,
 * and paste after cut throws. Search is switched off, and the search predicate accepts every item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.OpcUa;

namespace Briretec.Mos.Administrator.Mvvm.OpcUa.ViewModel
{
    public class MonOpcUaAliasCollectionViewModel : MonTrackedCollectionViewModel<MonOpcUaAliasesDocumentViewModel,
        MonOpcUaAliasCollectionItemViewModel, MonOpcUaManager, MonNumericId, MonOpcUaAlias>
    {
        protected override IEnumerable<MonOpcUaAlias> GetItems()
        {
            // The collection reads the manager's live alias list rather than a copy made here.
            return Model.Aliases;
        }

        protected override MonOpcUaAliasCollectionItemViewModel CreateItemViewModel()
        {
            return new MonOpcUaAliasCollectionItemViewModel();
        }

        /// <summary>
        /// Items in this collection start out editable.
        /// </summary>
        protected override bool DefaultIsEditable => true;

        protected override Task<MonResolveNewItemResult<MonOpcUaAlias>> ResolveCreateNewItem(object? p)
        {
            // The new alias comes from the manager's CreateAlias and is returned synchronously via
            // Task.FromResult; no dialog or prompt is involved.
            return Task.FromResult(new MonResolveNewItemResult<MonOpcUaAlias>(Model.CreateAlias(), false));
        }

        protected override Task ResolveDeleteItemsCore(IList<MonOpcUaAlias> requiredItems)
        {
            // Deletion by item list is handed to the manager as is, and the task is already
            // completed on return.
            Model.DeleteAliases(requiredItems);
            return Task.CompletedTask;
        }

        protected override Task ResolveDeleteSpanCore(int index, int count)
        {
            // A span delete passes the index and count unchanged; for example, index 2 and count 3
            // go to DeleteAliases(2, 3).
            Model.DeleteAliases(index, count);
            return Task.CompletedTask;
        }

        protected override Task<MonResolvePasteItemsResult<MonOpcUaAlias>> ResolvePasteAfterCopyCore(
            IMonTrackingObject sourceContainer,
            MonClipboardData<MonStrongPath?, MonContextCollectionClipboardModel<MonOpcUaAlias, MonNumericId>> clipboard)
        {
            IList<MonOpcUaAlias> result;
            // A span clipboard holds a position range, so the copy is made by index and count;
            // otherwise each copied item is located by path.
            if (clipboard.IsSpan)
            {
                result = Model.CopyAliases(clipboard.Index, clipboard.Count);
            }
            else
            {
                // For each clipboard entry, the subject's path relative to sourceContainer is
                // appended to clipboard.ContainerPath, giving one full path per item. Data and
                // ContainerPath are assumed non-null on this branch.
                var sourcePaths = clipboard.Data!.Select(item =>
                {
                    var path = MonPathUtils.GetObjectPathToParent(sourceContainer, item.Subject);
                    return clipboard.ContainerPath!.Concat(path);
                }).ToArray();
                result = Model.CopyAliases(sourcePaths);
            }

            return Task.FromResult(new MonResolvePasteItemsResult<MonOpcUaAlias>(result, false));
        }

        protected override IObservable<bool> CutCanItemsExecute()
        {
            // A single false value keeps the cut command disabled for aliases.
            return Observable.Return(false);
        }

        protected override Task<MonResolvePasteItemsResult<MonOpcUaAlias>> ResolvePasteAfterCutCore(
            IMonTrackingObject container,
            MonClipboardData<MonStrongPath?, MonContextCollectionClipboardModel<MonOpcUaAlias, MonNumericId>> clipboard)
        {
            // Pasting after a cut is not supported and throws.
            throw new NotSupportedException();
        }

        protected override Func<MonOpcUaAliasCollectionItemViewModel, bool> CheckSearchCriteriaFunction =>
            x => true;

        protected override Func<bool> IsSearchEnabled => () => false;
    }
}
