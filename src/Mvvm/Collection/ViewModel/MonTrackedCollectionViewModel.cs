/*
 * Generic base for collection view models over a model that raises ChildItemsChanged, adding a
 * Properties command, span-aware deletion and clipboard routing. Model change events are forwarded
 * to ChildItemsChangedCore, except while this view model's own create, delete or paste handler is
 * awaited, when a shared flag mutes them. InitializeCore builds the Properties command, runs base
 * initialization and only then subscribes to the model, and Dispose unsubscribes first. Copy and
 * cut share ResolveCopyCutData, and both pastes share ResolvePasteUtils, differing only by the
 * operation value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MoreLinq;
using Briretec.Common.Utils;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.Menu.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ObjectProperties.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    public abstract partial class MonTrackedCollectionViewModel<TBoundViewModel, TItemViewModel, TModel, TItemId, TItemModel> :
        MonCommonCollectionViewModel<TItemViewModel, TModel, TItemModel, MonStrongPath,
            MonContextCollectionClipboardModel<TItemModel, TItemId>>, IMonKnownBoundViewModel<TBoundViewModel>
        where TItemViewModel : MonViewModelBase<TItemModel>, IMonCollectionItemViewModelBase, IMonIndexInfoProvider
        where TModel : IMonSummaryTrackingObject, IMonHierarchicalNode<TItemModel>
        where TItemId : MonIdBase
        where TItemModel : IMonSummaryTrackingObject, IMonUniqueObject<TItemId>
    {
        /// <summary>
        /// Set for the duration of the create, delete and paste handlers; while it is true,
        /// ChildItemsChanged drops model events instead of forwarding them.
        /// </summary>
        private bool _suspendChildItemsChangedHandler;
        private ICommand _showPropertiesCommand;

        protected MonTrackedCollectionViewModel()
        {
        }

        public override void Dispose()
        {
            // Detached first so the model's event no longer references this view model or calls
            // into it during and after base disposal.
            Model.ChildItemsChanged -= ChildItemsChanged;
            base.Dispose();
            var showPropertiesCommand = ShowPropertiesCommand;
            if (showPropertiesCommand != null)
            {
                showPropertiesCommand.DisposeCommand();
            }
        }

        protected override void InitializeCore(TModel model)
        {
            // Created before base initialization so the command already exists if the base fills
            // menu items at that point; its enabled state follows ShowPropertiesCanExecute.
            ShowPropertiesCommand = ReactiveCommand.CreateFromTask<object>(async p => await ShowPropertiesHandler(p),
                ShowPropertiesCanExecute());
            base.InitializeCore(model);
            // Subscribed after base initialization, so model changes made while the base
            // initializes are not forwarded.
            Model.ChildItemsChanged += ChildItemsChanged;
        }

        protected override void FillMenuItems(
            IList<MonMenuItemViewModel> menuItems)
        {
            base.FillMenuItems(menuItems);
            menuItems.Add(new MonMenuItemViewModel
            {
                Title = Resources.Text_Button_Properties,
                Command = ShowPropertiesCommand
            });
        }

        protected override async Task CreateItemHandler(object p)
        {
            try
            {
                // The finally block clears the flag even when the base handler throws, so later
                // model events are forwarded again.
                _suspendChildItemsChangedHandler = true;
                await base.CreateItemHandler(p);
            }
            finally
            {
                _suspendChildItemsChangedHandler = false;
            }
        }
        
        /// <summary>
        /// Position of the item in SourceItems, used by IsConsecutiveIndexes to detect a contiguous
        /// run.
        /// </summary>
        private int GetIndexFunction(TItemViewModel itemViewModel)
        {
            return itemViewModel.Index.Get(SourceItems);
        }
        
        protected override async Task<MonResolveDeleteItemsResult<TItemViewModel>> ResolveDeleteItems(
            IList<TItemViewModel> requiredItems)
        {
            // An empty request gives the same result as when no actual items remain.
            if (!requiredItems.Any())
            {
                return new MonResolveDeleteItemsResult<TItemViewModel>(null, true);
            }

            var actualItems = GetActualItems(requiredItems);
            if (actualItems.Count > 0)
            {
                // If all of, say, 10 source items are selected, this deletes the span starting at
                // 0 with count 10 without checking indexes; fewer than five items always take the
                // per-item path.
                if (actualItems.Count >= 5 && actualItems.Count == SourceItems.Count)
                {
                    await ResolveDeleteSpanCore(0, actualItems.Count);
                    return new MonResolveDeleteItemsResult<TItemViewModel>(0, actualItems.Count);
                }

                // For example, six items at indexes 3 through 8 give the range start 3, count 6,
                // which is deleted as one span; a gap such as 3, 4, 6 falls through to per-item
                // deletion.
                if (actualItems.Count >= 5 && actualItems.IsConsecutiveIndexes(GetIndexFunction, out var range))
                {
                    await ResolveDeleteSpanCore(range.StartIndex, range.Count);
                    return new MonResolveDeleteItemsResult<TItemViewModel>(range.StartIndex, range.Count);
                }

                // Per-item deletion passes the models of the actual items, and the result carries
                // those view models instead of a span.
                await ResolveDeleteItemsCore(actualItems.Select(x => x.Model).ToArray());
                return new MonResolveDeleteItemsResult<TItemViewModel>(actualItems, false);
            }

            return new MonResolveDeleteItemsResult<TItemViewModel>(null, true);
        }

        protected abstract Task ResolveDeleteItemsCore(IList<TItemModel> requiredItems);

        protected abstract Task ResolveDeleteSpanCore(int index, int count);

        protected override async Task DeleteItemsHandler()
        {
            try
            {
                _suspendChildItemsChangedHandler = true;
                await base.DeleteItemsHandler();
            }
            finally
            {
                _suspendChildItemsChangedHandler = false;
            }
        }

        /// <summary>
        /// The model's object path identifies this collection as the container in clipboard data.
        /// </summary>
        protected override MonStrongPath GetClipboardContainer()
        {
            return Model.GetObjectPath();
        }

        protected override Task<MonResolveCopyDataResult<MonContextCollectionClipboardModel<TItemModel, TItemId>>>
            ResolveCopyData(IList<TItemViewModel> requiredItems)
        {
            // Copy and cut build their clipboard data through the same ResolveCopyCutData call.
            return ResolveCopyCutData(requiredItems);
        }

        protected override Task<MonResolveCopyDataResult<MonContextCollectionClipboardModel<TItemModel, TItemId>>>
            ResolveCutData(IList<TItemViewModel> requiredItems)
        {
            return ResolveCopyCutData(requiredItems);
        }

        protected sealed override Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCopy(
            MonClipboardData<MonStrongPath, MonContextCollectionClipboardModel<TItemModel, TItemId>> clipboard)
        {
            // Sealed, so subclasses cannot change this routing; both pastes go through
            // ResolvePasteUtils, with only the operation value differing.
            return ResolvePasteUtils(MonClipboardOperation.Copy, clipboard);
        }

        protected sealed override Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCut(
            MonClipboardData<MonStrongPath, MonContextCollectionClipboardModel<TItemModel, TItemId>> clipboard)
        {
            return ResolvePasteUtils(MonClipboardOperation.Cut, clipboard);
        }

        protected abstract Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCopyCore(
            IMonTrackingObject sourceContainer,
            MonClipboardData<MonStrongPath, MonContextCollectionClipboardModel<TItemModel, TItemId>> clipboard);

        protected abstract Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCutCore(
            IMonTrackingObject container,
            MonClipboardData<MonStrongPath, MonContextCollectionClipboardModel<TItemModel, TItemId>> clipboard);

        protected override async Task PasteItemsHandler()
        {
            try
            {
                _suspendChildItemsChangedHandler = true;
                await base.PasteItemsHandler();
            }
            finally
            {
                _suspendChildItemsChangedHandler = false;
            }
        }

        private void ChildItemsChanged(object sender, IMonCollectionChangedArgs<TItemModel> e)
        {
            // Events raised while this view model's own create, delete or paste runs are dropped
            // here.
            if (_suspendChildItemsChangedHandler)
            {
                return;
            }

            ChildItemsChangedCore(sender, e);
        }

        protected async Task ShowPropertiesHandler(object p)
        {
            using var editor = new MonObjectPropertiesViewModel();
            // The command only enables while CurrentItem is set; the editor is disposed once the
            // interaction's handler completes.
            editor.Initialize((IMonTrackingObject)CurrentItem?.UnknownModel);
            await MonInteractions.ShowObjectProperties.Handle(editor).GetAwaiter();
        }

        private IObservable<bool> ShowPropertiesCanExecute()
        {
            // Enables the Properties command only while an item is current, and updates as
            // CurrentItem changes.
            var result = this.WhenAnyValue(x => x.CurrentItem).Select(x => x != null);
            return result;
        }

        public void SetBound(TBoundViewModel bound)
        {
            // A bound view model is required, and because KnownBound has a private setter, this is
            // the only way to set it.
            if (bound == null)
            {
                throw new ArgumentNullException(nameof(bound));
            }

            KnownBound = bound;
        }

        /// <summary>
        /// Gives non-generic access to the same bound view model.
        /// </summary>
        public object Bound => KnownBound;
        public TBoundViewModel KnownBound { get; private set; }

        public ICommand ShowPropertiesCommand
        {
            get => _showPropertiesCommand;
            set => this.RaiseAndSetIfChanged(ref _showPropertiesCommand, value);
        }
    }
}
