/*
 * Runs a tree of an IMonContext's objects as a single-selection dialog and returns the picked
 * object. Each static Show method builds a selector whose root generator makes the top-level items
 * from one or two context managers, and may set a node filter and a selectability predicate. It
 * then initializes the selector and may preselect a path. Next it awaits the
 * ShowSingleSelectionTreeDialog interaction and reads the current item's model as the requested
 * type. After initialization, a subscription on CurrentItem keeps AllowSelection in step with the
 * focused item, and disposing the selector at the end of each using block releases that
 * subscription.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Stores;
using Briretec.Mos.Core.TimeSeries;
using System.Collections.Generic;
using System.Reactive.Subjects;
using MoreLinq;

namespace Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel
{
    public class MonContextObjectSelectionTreeViewModel : MonTreeViewModel<IMonTreeItemViewModelBase, IMonContext>, IMonSelectionTreeViewModel
    {
        // ----------------------------------------------------------------------------------------
        // Data.
        // ----------------------------------------------------------------------------------------

        private readonly Func<MonContextObjectSelectionTreeViewModel, IList<IMonTreeItemViewModelBase>> _rootGenerator;
        /// <summary>
        /// Set only in InitializeCore, so it stays null when the instance is disposed without being
        /// initialized.
        /// </summary>
        private IDisposable _subscriber;
        /// <summary>
        /// Backing field of UseSubGroups.
        /// </summary>
        private bool _withSubGroups;
        /// <summary>
        /// Backing field of ShowUseSubGroups.
        /// </summary>
        private bool _showWithSubGroupsFlag;
        /// <summary>
        /// Backing field of AllowSelection.
        /// </summary>
        private bool _allowSelection;

        // ----------------------------------------------------------------------------------------
        // Initialization.
        // ----------------------------------------------------------------------------------------

        public MonContextObjectSelectionTreeViewModel()
        {
        }

        public MonContextObjectSelectionTreeViewModel(Func<MonContextObjectSelectionTreeViewModel, IList<IMonTreeItemViewModelBase>> rootGenerator)
        {
            // A null generator is rejected here, when the selector is built, and not later when
            // the root items are made.
            _rootGenerator = rootGenerator ?? throw new ArgumentNullException("rootGenerator");
        }

        public override void Dispose()
        {
            base.Dispose();

            // The null check covers a selector that was disposed before InitializeCore ran.
            _subscriber?.Dispose();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void InitializeCore(IMonContext model)
        {
            base.InitializeCore(model);

            // WhenAnyValue emits the current value on subscription and then each change. A current
            // item of any other type is mapped to null by the as-cast.
            _subscriber = this
                .WhenAnyValue(x => x.CurrentItem)
                .Select(ci => ci as MonContextObjectSelectionTreeItemViewModel)
                .Subscribe(OnNextCurrentItem);
        }

        private void OnNextCurrentItem(MonContextObjectSelectionTreeItemViewModel newItem)
        {
            // A null item, or an item that is not a selection tree item, gives false. So with
            // nothing focused the selection is not allowed.
            AllowSelection = newItem?.AllowSelection ?? false;
        }

        protected override IList<IMonTreeItemViewModelBase> InitializeRootItems(IMonContext model)
        {
            // The model argument is not used here. The root items come from the context captured
            // by the generator lambda.
            var result = _rootGenerator(this);

            // Every root item is expanded, so the manager nodes show their children when the
            // dialog opens.
            result.ForEach(x => x.IsExpanded = true);

            return result;
        }


        /// <summary>
        /// Resolves one path step below parent. Under a tree item, it builds a weighted
        /// alphanumeric key from the point's id text and its type weight, then defers to FindItem.
        /// At the tree's top level, it scans Items for a matching type and id. Any other kind of
        /// parent throws.
        /// </summary>
        private IMonKnownViewModel<IMonTextIdObject> FindTreeItemFromPath(
            MonWeakPathPoint nextPoint,
            IMonKnownViewModel<IMonTrackingObject> parent)
        {
            if (parent is IMonTreeItemViewModel<IMonViewModelBase, IMonTextIdObject> treeItem)
            {
                var path = MonAlphanumericExpression.GenerateFromString(nextPoint.Id.ToString());
                var weighted = new MonWeightedAlphanumericItem(weight: MonMosUtils.GetWeight(nextPoint.Type), path);

                return (IMonKnownViewModel<IMonTextIdObject>)treeItem.FindItem(weighted);
            }

            if (parent is IMonTreeViewModelBase treeViewModel)
            {
                // Cast throws if any root item is not an IMonKnownViewModel of IMonTextIdObject,
                // and FirstOrDefault yields null when no root matches.
                return treeViewModel.Items
                    .Cast<IMonKnownViewModel<IMonTextIdObject>>()
                    .FirstOrDefault(x => x.Model.ObjectType == nextPoint.Type && x.Model.GetId() == nextPoint.Id);
            }

            // The word "parent" is passed as the exception message.
            throw new ArgumentException(nameof(parent));
        }


        /// <summary>
        /// Walks path.Points starting at this tree, with each step resolved by FindTreeItemFromPath
        /// against the node found for the step before. If the result is not a tree item, the
        /// selection is left as it was.
        /// </summary>
        public void SetDefaultSelection(MonStrongPath path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            if (MonTreeUtils.FindTreeItemByPath<MonWeakPathPoint, IMonKnownViewModel<IMonTrackingObject>>(
                points: path.Points,
                result: this,
                selector: (s, p) => FindTreeItemFromPath(s, p)) is IMonTreeItemViewModelBase found)
            {
                SelectItem(found);

                // Ancestors are expanded after selecting, so the preselected node is visible when
                // the dialog opens.
                found.ExpandAbove();
            }
        }


        /// <summary>
        /// Returns the current item's model when it is a T, and otherwise default, which is null
        /// for the reference types the Show methods ask for. With nothing focused, it also returns
        /// default.
        /// </summary>
        public T GetSelection<T>()
        {
            if (CurrentItem?.UnknownModel is T selection)
            {
                return selection;
            }

            return default;
        }


        /// <summary>
        /// Shows only the security manager and roles, with no preselection; the result carries null
        /// unless a MonRole is current.
        /// </summary>
        public static async Task<MonSelectionResult<MonRole>> ShowRoleSelector(IMonContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            using (var selector = new MonContextObjectSelectionTreeViewModel(vm =>
            {
                var item = new MonContextObjectSelectionTreeItemViewModel(vm, null);
                item.Initialize(context.SecurityManager);
                return new List<IMonTreeItemViewModelBase> { item };
            }))
            {
                // Node filtering is assigned before Initialize, the same order
                // ShowDataSourceSelectorEx follows with its object initializer.
                selector.NodeFilter = x => x is MonSecurityManager || x is MonRole;
                selector.Initialize(context);

                // The selection is read after the dialog returns but before the using block
                // disposes the selector.
                var dialogResult = await MonInteractions.ShowSingleSelectionTreeDialog.Handle(selector);

                var selection = selector.GetSelection<MonRole>();

                // UseSubGroups is reported even though this selector never sets ShowUseSubGroups.
                return new MonSelectionResult<MonRole>(dialogResult, selection, selector.UseSubGroups);
            }
        }

        /// <summary>
        /// Unfiltered tree rooted at the device manager; a null preselectedPath skips
        /// SetDefaultSelection.
        /// </summary>
        public static async Task<MonSelectionResult<IMonDeviceBase>> ShowDeviceSelector(IMonContext context, MonStrongPath preselectedPath)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            using (var selector = new MonContextObjectSelectionTreeViewModel(vm =>
            {
                var item = new MonContextObjectSelectionTreeItemViewModel(vm, null);
                item.Initialize(context.DeviceManager);
                return new List<IMonTreeItemViewModelBase> { item };
            }))
            {
                selector.Initialize(context);

                if (preselectedPath != null)
                {
                    selector.SetDefaultSelection(preselectedPath);
                }

                var dialogResult = await MonInteractions.ShowSingleSelectionTreeDialog.Handle(selector);

                var selection = selector.GetSelection<IMonDeviceBase>();

                return new MonSelectionResult<IMonDeviceBase>(dialogResult, selection, selector.UseSubGroups);
            }
        }

        /// <summary>
        /// Shared builder for the data source dialogs, with two roots in this order: the tag
        /// manager, then the script manager. The filter, the selectability predicate and the
        /// subgroup option are set in the object initializer, so they are in place before
        /// Initialize.
        /// </summary>
        private static async Task<MonSelectionResult<T>> ShowDataSourceSelectorEx<T>(
            IMonContext context,
            MonStrongPath preselectedPath,
            Func<IMonTextIdObject, bool> filter,
            Func<IMonTextIdObject, bool> customSelectable,
            bool showUseSubgroups)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            using (var selector = new MonContextObjectSelectionTreeViewModel(vm =>
            {
                var tagItem = new MonContextObjectSelectionTreeItemViewModel(vm, null);
                tagItem.Initialize(context.TagManager);
                var scriptItem = new MonContextObjectSelectionTreeItemViewModel(vm, null);
                scriptItem.Initialize(context.ScriptManager);
                return new List<IMonTreeItemViewModelBase> { tagItem, scriptItem };
            })
            {
                NodeFilter = filter,
                CustomSelectable = customSelectable,
                ShowUseSubGroups = showUseSubgroups
            })
            {
                selector.Initialize(context);

                if (preselectedPath != null)
                {
                    selector.SetDefaultSelection(preselectedPath);
                }

                var dialogResult = await MonInteractions.ShowSingleSelectionTreeDialog.Handle(selector);

                // If the current item's model is not a T, the result holds default together with
                // the dialog result.
                var selection = selector.GetSelection<T>();

                return new MonSelectionResult<T>(dialogResult, selection, selector.UseSubGroups);
            }
        }

        /// <summary>
        /// Shows every node except MonModule instances, and leaves CustomSelectable null.
        /// </summary>
        public static async Task<MonSelectionResult<IMonTimeSeriesDataSource>> ShowDataSourceSelector(IMonContext context, MonStrongPath preselectedPath)
        {
            return await ShowDataSourceSelectorEx<IMonTimeSeriesDataSource>(
                context: context,
                preselectedPath: preselectedPath,
                filter: x => !(x is MonModule),
                customSelectable: null,
                showUseSubgroups: false);
        }

        /// <summary>
        /// Only tag groups and expression groups are shown and selectable, and the subgroup option
        /// is offered, so the caller can read UseSubGroups from the result.
        /// </summary>
        public static async Task<MonSelectionResult<IMonTextIdObject>> ShowDataSourceNodeSelector(IMonContext context, MonStrongPath preselectedPath)
        {
            return await ShowDataSourceSelectorEx<IMonTextIdObject>(
                context: context,
                preselectedPath: preselectedPath,
                filter: x => x is IMonTagGroup || x is IMonExpressionGroup,
                customSelectable: x => x is IMonTagGroup || x is IMonExpressionGroup,
                showUseSubgroups: true);
        }

        /// <summary>
        /// Tag tree only; preselectedPath defaults to null, in which case no node is preselected.
        /// </summary>
        public static async Task<MonSelectionResult<MonTag>> ShowTagsSelector(IMonContext context, MonStrongPath preselectedPath = null)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            using (var selector = new MonContextObjectSelectionTreeViewModel(vm =>
            {
                var item = new MonContextObjectSelectionTreeItemViewModel(vm, null);
                item.Initialize(context.TagManager);
                return new List<IMonTreeItemViewModelBase> { item };
            }))
            {
                selector.Initialize(context);

                if (preselectedPath != null)
                {
                    selector.SetDefaultSelection(preselectedPath);
                }

                var dialogResult = await MonInteractions.ShowSingleSelectionTreeDialog.Handle(selector);

                var selection = selector.GetSelection<MonTag>();

                return new MonSelectionResult<MonTag>(dialogResult, selection, selector.UseSubGroups);
            }
        }

        /// <summary>
        /// Tree rooted at the store manager; the selection is returned only if the current model is
        /// an IMonStoreProvider.
        /// </summary>
        public static async Task<MonSelectionResult<IMonStoreProvider>> ShowDataStoreSelector(IMonContext context, MonStrongPath preselectedPath)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            using (var selector = new MonContextObjectSelectionTreeViewModel(vm =>
            {
                var item = new MonContextObjectSelectionTreeItemViewModel(vm, null);
                item.Initialize(context.StoreManager);
                return new List<IMonTreeItemViewModelBase> { item };
            }))
            {
                selector.Initialize(context);

                if (preselectedPath != null)
                {
                    selector.SetDefaultSelection(preselectedPath);
                }

                var dialogResult = await MonInteractions.ShowSingleSelectionTreeDialog.Handle(selector);

                var selection = selector.GetSelection<IMonStoreProvider>();

                return new MonSelectionResult<IMonStoreProvider>(dialogResult, selection, selector.UseSubGroups);
            }
        }

        /// <summary>
        /// Copied into every MonSelectionResult; RaiseAndSetIfChanged notifies only when the value
        /// actually changes.
        /// </summary>
        public bool UseSubGroups
        {
            get => _withSubGroups;
            set => this.RaiseAndSetIfChanged(ref _withSubGroups, value);
        }

        /// <summary>
        /// Set to true only by ShowDataSourceNodeSelector in the shown code.
        /// </summary>
        public bool ShowUseSubGroups
        {
            get => _showWithSubGroupsFlag;
            set => this.RaiseAndSetIfChanged(ref _showWithSubGroupsFlag, value);
        }

        /// <summary>
        /// True if the current item may be selected.
        /// </summary>
        public bool AllowSelection
        {
            get => _allowSelection;
            // The private setter is driven only by the CurrentItem subscription made in
            // InitializeCore.
            private set => this.RaiseAndSetIfChanged(ref _allowSelection, value);
        }

        /// <summary>
        /// Left null by the device, tag and store selectors.
        /// </summary>
        public Func<IMonTextIdObject, bool> NodeFilter { get; set; }

        public Func<IMonTextIdObject, bool> CustomSelectable { get; set; }
    }
}
