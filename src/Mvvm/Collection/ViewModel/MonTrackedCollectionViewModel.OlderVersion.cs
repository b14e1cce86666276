using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Extensions;
using Briretec.Mos.Core.ObjectModel;
using ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.Menu.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ObjectProperties.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Core.Resources;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    /// <summary>
    /// Tracked collection view model.
    /// </summary>
    public abstract partial class
        MonTrackedCollectionViewModel<TBoundViewModel, TItemViewModel, TModel, TItemModel>
        : MonCommonCollectionViewModel<TItemViewModel, TModel, TItemModel, MonContextCollectionClipboardModel>,
            IMonKnownBoundViewModel<TBoundViewModel>
        where TItemViewModel : MonViewModelBase<TItemModel>, IMonCollectionItemViewModelBase
        where TModel : IMonSummaryTrackingObject, IMonHierarchicalNode<TItemModel>
        where TItemModel : IMonSummaryTrackingObject
    {
        /// <summary>
        /// We should suspend handling of tracking events
        /// while we are updating the model ourselves
        /// </summary>
        private bool _suspendChildItemsChangedHandler;

        /// <summary>
        /// Called when dispose resource explicitly is invoked. Inherited classes
        /// must call base method to remember to unsubscribe from all event handlers
        /// </summary>
        public override void Dispose()
        {
            // Unsubscribe first so no model event reaches this view model while the base class is
            // tearing down.
            Model.ChildItemsChanged -= ChildItemsChanged;
            base.Dispose();
            // The command is created only in InitializeCore, so it is null when the object was
            // never initialized.
            var cmd = ShowPropertiesCommand;
            if (cmd == null) return;
            cmd.DisposeCommand();
        }

        #region Initialization of the model

        /// <summary>
        /// Called when actual model object is initialized to
        /// fill view model (taking necessary data from model object). Inherited classes
        /// must call base method
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        protected override void InitializeCore(TModel model)
        {
            // Created before base initialization so the command already exists when the base fills
            // the menu.
            ShowPropertiesCommand = ReactiveCommand.CreateFromTask<object>(
                async p => await ShowPropertiesHandler(p),
                ShowPropertiesCanExecute());
            base.InitializeCore(model);
            // subscribe when init
            Model.ChildItemsChanged += ChildItemsChanged;
        }

        /// <summary>
        /// DOES NOT NEED (We use another explicit way to insert the new item)
        ///  A view model comparer is used to show indicator where item
        ///  will appear if item is created or pasted.
        ///  After that we use this comparer to determine if item was or
        ///  not dropped on drag and drop operation
        /// </summary>
        protected sealed override IComparer<TItemViewModel> ItemComparer => null;

        #endregion

        #region Menu

        /// <summary>
        /// Properties is always appended after the base items, so it is the last menu entry.
        /// </summary>
        protected override void FillMenuItems(IList<MonMenuItemViewModel> menuItems)
        {
            base.FillMenuItems(menuItems);
            menuItems.Add(new MonMenuItemViewModel
            {
                Title = Resources.Text_Button_Properties,
                Command = ShowPropertiesCommand
            });
        }

        #endregion

        #region Create item

        /// <summary>
        /// We suspend events for child items
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        protected sealed override async Task CreateItemHandler(object p)
        {
            // The base handler changes the model itself; its child change events are ignored so
            // the new item is not added a second time.
            try
            {
                _suspendChildItemsChangedHandler = true;
                await base.CreateItemHandler(p);
            }
            finally
            {
                // Reset in finally so a failed or cancelled create does not leave tracking
                // switched off for good.
                _suspendChildItemsChangedHandler = false;
            }
        }

        #endregion

        #region Delete control methods

        protected abstract Task ResolveDeleteItemsCore(IList<TItemModel> requiredItems);

        /// <summary>
        /// Deletion is delegated to the models and always reported as done for every requested
        /// item.
        /// </summary>
        protected sealed override async Task<MonResolveDeleteItemsResult<TItemViewModel>>
            ResolveDeleteItems(IList<TItemViewModel> requiredItems)
        {
            await ResolveDeleteItemsCore(requiredItems.Select(x => x.Model).ToList());
            return new MonResolveDeleteItemsResult<TItemViewModel>(requiredItems.ToList(), true);
        }

        /// <summary>
        /// We suspend child items changed handler
        /// </summary>
        /// <returns>null</returns>
        protected sealed override async Task DeleteItemsHandler()
        {
            try
            {
                // Same suspension as create: the base removes the items, so model events for them
                // are ignored.
                _suspendChildItemsChangedHandler = true;
                await base.DeleteItemsHandler();
            }
            finally
            {
                _suspendChildItemsChangedHandler = false;
            }
        }

        #endregion

        #region Copy

        /// <summary>
        /// Copy operation is not possible any more
        /// </summary>
        /// <param name="requiredItems"></param>
        /// <returns></returns>
        protected sealed override Task<MonResolveCopyDataResult<MonContextCollectionClipboardModel>>
            ResolveCopyData(IList<TItemViewModel> requiredItems)
            => Task.FromResult(new MonResolveCopyDataResult<MonContextCollectionClipboardModel>(
                requiredItems.Select(_ => new MonContextCollectionClipboardModel()).ToList(), false));

        #endregion

        #region Cut

        /// <summary>
        /// Always yields an empty clipboard list, so nothing is ever put on the clipboard by cut.
        /// </summary>
        protected sealed override Task<MonResolveCopyDataResult<MonContextCollectionClipboardModel>>
            ResolveCutData(IList<TItemViewModel> requiredItems)
            => Task.FromResult(new MonResolveCopyDataResult<MonContextCollectionClipboardModel>(
                requiredItems.Where(_ => false).Select(_ => new MonContextCollectionClipboardModel()).ToList(), false));

        protected abstract Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCutCore(
            IList<MonContextCollectionClipboardModel> clipboard, IDictionary<string, object> bag);

        /// <summary>
        /// Returns a result with no items when any clipped object's parent path equals this
        /// collection's path, before the core resolver is called.
        /// </summary>
        protected sealed override Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCut(
            IList<MonContextCollectionClipboardModel> clipboard, IDictionary<string, object> bag)
        {
            // not possible to cut and paste to the same collection
            foreach (var clip in clipboard)
            {
                // Dropping the last path segment gives the parent, i.e. the collection the item
                // was cut from.
                var parentPath = clip.Path.RemoveLast();
                if (Model.GetObjectPath() == parentPath)
                    return Task.FromResult(new MonResolvePasteItemsResult<TItemModel>(null, true));
            }

            return ResolvePasteAfterCutCore(clipboard, bag);
        }

        #endregion

        #region Paste

        /// <summary>
        /// Suspend events for child items while pasting
        /// </summary>
        /// <returns>null</returns>
        protected sealed override async Task PasteItemsHandler()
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

        #endregion

        #region Child items changed

        /// <summary>
        /// Model changes made elsewhere are forwarded only when no create, delete or paste of our
        /// own is running.
        /// </summary>
        private void ChildItemsChanged(object sender, MonChildItemsChangedEventArgs<TItemModel> e)
        {
            if (_suspendChildItemsChangedHandler)
                return;
            ChildItemsChangedCore(sender, e);
        }

        #endregion

        #region Context menu commands

        public ICommand ShowPropertiesCommand
        {
            get => _showPropertiesCommand;
            set => this.RaiseAndSetIfChanged(ref _showPropertiesCommand, value);
        }

        private ICommand _showPropertiesCommand;

        /// <summary>
        /// The dialog view model is disposed when the interaction finishes, whatever the dialog
        /// returns.
        /// </summary>
        protected async Task ShowPropertiesHandler(object p)
        {
            using var model = new MonObjectPropertiesViewModel();
            // Can execute only while CurrentItem is set, but a null model still reaches Initialize
            // if the item changes in between.
            model.Initialize((IMonTrackingObject)CurrentItem?.UnknownModel);
            await MonInteractions.ShowObjectProperties.Handle(model);
        }

        private IObservable<bool> ShowPropertiesCanExecute()
            => this.WhenAnyValue(x => x.CurrentItem, (x) => x != null);

        #endregion

        #region Known bound

        /// <summary>
        /// The bound may be replaced but never cleared; null throws.
        /// </summary>
        public void SetBound(TBoundViewModel bound)
        {
            if (bound == null)
                throw new ArgumentNullException(nameof(bound));
            KnownBound = bound;
        }

        public object Bound => KnownBound;

        public TBoundViewModel KnownBound { get; private set; }

        #endregion
    }
}
