/*
 * Generic tree node view model that builds its child view models from its model, keeps them sorted
 * and can rebuild them. InitializeCore subscribes to DisplayTextChanged, then creates one child
 * per item from GetChildItems and initializes it with its item model. The children go into a
 * collection sorted by each child's ComparisionSubject. AfterInitialize then gathers menu items
 * from FillMenuItems. On every display-text change, EvaluateSorting is raised before and after
 * ComparisionSubject is updated, so a listener can reposition the node. Dispose releases the
 * children, the menus, the subscription and the node's entry in the bound tree's selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Menu.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    public abstract class MonTreeItemViewModel<TBoundViewModel, TChildItemViewModel, TModel, TItemModel> : MonViewModelBase<TModel>, IMonTreeItemViewModel<TBoundViewModel, TModel>
        where TChildItemViewModel : IMonKnownViewModel<TItemModel>, IMonTreeItemViewModel<IMonViewModelBase, TItemModel>
    {
        #region Fields

        /// <summary>
        /// Subscription to DisplayTextChanged, created in InitializeCore and released in Dispose.
        /// </summary>
        private IDisposable _subscriber;

        private bool _isExpanded;
        private bool _isSelected;
        private object _icon;
        private string _title;
        private MonOrderedObservableCollection<MonMenuItemViewModel> _menuItems;
        private MonSortedObservableCollection<TChildItemViewModel, MonWeightedAlphanumericItem> _sourceItems;
        private MonWeightedAlphanumericItem _comparisionSubject;

        public IMonIndexInfo Index { get; } = new MonHybridIndexInfo(1);

        #endregion

        #region Methods

        /// <summary>
        /// A null parent makes this node a root; see IsRoot.
        /// </summary>
        protected MonTreeItemViewModel(TBoundViewModel bound, IMonTreeItemViewModelBase parent)
        {
            Parent = parent;
            KnownBound = bound;
        }

        /// <summary>
        /// Called by both InitializeCore and Populate; each call's result is turned into fresh
        /// child view models.
        /// </summary>
        protected abstract IList<TItemModel> GetChildItems(TModel nodeModel);

        protected abstract TChildItemViewModel CreateItemViewModel(TItemModel itemModel);

        /// <summary>
        /// Each emitted value's NewValue becomes this node's ComparisionSubject in
        /// OnDisplayTextChanged.
        /// </summary>
        protected abstract IObservable<MonValueChanging<MonWeightedAlphanumericItem>> DisplayTextChanged(TModel model);

        public abstract void Search();

        /// <inheritdoc />
        public override void Dispose()
        {
            base.Dispose();

            // Either collection may be null if initialization never reached it, hence the null
            // checks.
            SourceItems?.Dispose();
            MenuItems?.Dispose();

            // A selected node removes itself from the bound tree's SelectedItems; that removal
            // makes the tree's CurrentItem null.
            if (IsSelected)
            {
                this.FindBound<IMonTreeViewModelBase>().SelectedItems.Remove(this);
            }

            _subscriber?.Dispose();
        }

        /// <inheritdoc />
        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);

            _subscriber = DisplayTextChanged(model).Subscribe(OnDisplayTextChanged);


            // ToArray makes sure each child is created and initialized exactly once, rather than
            // again on every enumeration of the lazy Select.
            var childItems = GetChildItems(model).Select(itemModel =>
            {
                var result = CreateItemViewModel(itemModel);
                // Each child is initialized before it enters the sorted collection, which reads
                // the child's ComparisionSubject as its sort key.
                result.InitializeUnknown(itemModel);
                return result;
            }).ToArray();

            // Assigning through the SourceItems setter also raises PropertyChanged for Items.
            SourceItems = new MonSortedObservableCollection<TChildItemViewModel, MonWeightedAlphanumericItem>(ItemComparer, item => item.ComparisionSubject, childItems);
        }

        /// <inheritdoc />
        protected override void AfterInitialize(TModel model)
        {
            base.AfterInitialize(model);

            // Subclasses add entries in FillMenuItems. Any entry not yet initialized gets
            // MonFakeModel.Instance, so every menu item is initialized before it reaches
            // MenuItems.
            List<MonMenuItemViewModel> menuItems = new List<MonMenuItemViewModel>();
            FillMenuItems(menuItems);
            menuItems.ForEach(x =>
            {
                if (!x.IsInitialized)
                {
                    x.Initialize(MonFakeModel.Instance);
                }
            });

            // The MenuItems setter raises no change notification, so this assignment is meant to
            // happen once, here.
            MenuItems = new MonOrderedObservableCollection<MonMenuItemViewModel>(menuItems);
        }
        /// <summary>
        /// Raised twice per display-text change with the same argument object: once before
        /// ComparisionSubject changes and once after.
        /// </summary>
        public event EventHandler<MonEvaluateSortingEventArgs<MonWeightedAlphanumericItem>> EvaluateSorting;

        protected void OnDisplayTextChanged(MonValueChanging<MonWeightedAlphanumericItem> changing)
        {
            MonEvaluateSortingEventArgs<MonWeightedAlphanumericItem> sortingArgs = null;
            if (EvaluateSorting != null)
            {
                // The arguments carry the old and new subject so a handler can find the node under
                // its previous key.
                sortingArgs = new MonEvaluateSortingEventArgs<MonWeightedAlphanumericItem>(changing.OldValue, changing.NewValue);
                EvaluateSorting(this, sortingArgs);
            }

            // Updated between the two raises, so the second one sees the node under its new key.
            ComparisionSubject = changing.NewValue;
            EvaluateSorting?.Invoke(this, sortingArgs);
        }

        /// <summary>
        /// 자식 아이템을 삭제합니다.
        /// </summary>
        /// <param name="selectNext">지워진 이후에 다음 아이템을 선택할 것인지 이전 것을 선택할 것인지의 여부</param>
        /// <param name="item">지우려는 아이템</param>
        public virtual Task RemoveChildItem(bool selectNext, IMonTreeItemViewModelBase item)
        {
            // Nodes that support deletion override this; the default throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 메뉴 아이템을 채웁니다.
        /// </summary>
        /// <param name="menuItems">채울 메뉴 아이템</param>
        protected virtual void FillMenuItems(IList<MonMenuItemViewModel> menuItems)
        {
        }

        public virtual void BeginMoveItem()
        {
        }

        public virtual void EndMoveItem()
        {
        }

        /// <summary>
        /// Rebuilds the children from the current Model. It throws InvalidOperationException if the
        /// node was never initialized.
        /// </summary>
        public virtual void Populate()
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("ViewModel never been initialize");
            }

            var childViewModels = GetChildItems(Model).Select(itemModel =>
            {
                var viewModel = CreateItemViewModel(itemModel);
                viewModel.InitializeUnknown(itemModel);
                return viewModel;
            }).ToArray();

            // The clear and the insertion of the new children run inside a single Edit call on the
            // sorted collection.
            SourceItems.Edit(col =>
            {
                col.Clear();
                col.AddItems(childViewModels);
            });
        }

        /// <summary>
        /// Expands every ancestor up to the root, but not the node itself.
        /// </summary>
        public void ExpandAbove()
        {
            IMonTreeItemViewModelBase parent = Parent;
            while (parent != null)
            {
                parent.IsExpanded = true;
                parent = parent.Parent;
            }
        }

        /// <summary>
        /// Looks a child up by its sort key; a negative index from FindIndex means no match and
        /// returns null.
        /// </summary>
        public IMonTreeItemViewModelBase FindItem(MonWeightedAlphanumericItem subject)
        {
            int index = SourceItems.FindIndex(subject);
            if (index < 0)
            {
                return null;
            }

            var result = SourceItems[index];
            return (IMonTreeItemViewModelBase)result;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The default comparer, so child order is whatever MonWeightedAlphanumericItem's own
        /// comparison defines.
        /// </summary>
        protected IComparer<MonWeightedAlphanumericItem> ItemComparer => Comparer<MonWeightedAlphanumericItem>.Default;

        protected virtual bool SelectAfterInsert => false;

        protected virtual bool ShouldSelectAfterDelete => true;

        public object Bound => KnownBound;

        public TBoundViewModel KnownBound { get; }

        public bool IsRoot => Parent == null;

        public virtual bool IsExpanded
        {
            get => _isExpanded;
            set => this.RaiseAndSetIfChanged(ref _isExpanded, value);
        }

        public virtual bool IsSelected
        {
            get => _isSelected;
            set => this.RaiseAndSetIfChanged(ref _isSelected, value);
        }

        private bool _isVisible = true;

        public bool IsVisible
        {
            get => _isVisible;
            set => this.RaiseAndSetIfChanged(ref _isVisible, value);
        }

        public string Title
        {
            get => _title;
            protected set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public object Icon
        {
            get => _icon;
            protected set => this.RaiseAndSetIfChanged(ref _icon, value);
        }

        private double _opacity = 1.0;

        public double Opacity
        {
            get => _opacity;
            set => this.RaiseAndSetIfChanged(ref _opacity, value);
        }

        public IMonTreeItemViewModelBase Parent { get; }

        /// <summary>
        /// Items is a projection of this collection, so replacing it raises a change notification
        /// for Items.
        /// </summary>
        protected MonSortedObservableCollection<TChildItemViewModel, MonWeightedAlphanumericItem> SourceItems
        {
            get => _sourceItems;
            private set
            {
                _sourceItems = value;
                this.RaisePropertyChanged(nameof(Items));
            }
        }

        public IEnumerable<IMonTreeItemViewModelBase> Items => _sourceItems.Cast<IMonTreeItemViewModelBase>();

        public MonOrderedObservableCollection<MonMenuItemViewModel> MenuItems
        {
            get => _menuItems;
            private set => _menuItems = value;
        }

        /// <summary>
        /// Set from display-text changes; it is the key the parent's sorted collection uses for
        /// this node.
        /// </summary>
        public MonWeightedAlphanumericItem ComparisionSubject
        {
            get => _comparisionSubject;
            set => this.RaiseAndSetIfChanged(ref _comparisionSubject, value);
        }

        #endregion
    }
}
