/*
 * Declares the members every tree node shares, whatever its model, and a generic interface that
 * only adds the typed model and bound view model. Parent and Items use the non-generic base, so
 * navigation and child lists work across nodes of different models.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Menu.ViewModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    /// <summary>
    /// Node of a tree: its state, children, menu and sort key.
    /// </summary>
    public interface IMonTreeItemViewModelBase : IMonBoundViewModelBase, IMonIndexInfoProvider,
        IMonSortEvaluatorViewModel<MonWeightedAlphanumericItem>
    {
        bool IsRoot { get; }

        bool IsExpanded { get; set; }

        bool IsSelected { get; set; }

        bool IsVisible { get; set; }

        string Title { get; }

        object Icon { get; }

        double Opacity { get; set; }

        IMonTreeItemViewModelBase Parent { get; }

        IEnumerable<IMonTreeItemViewModelBase> Items { get; }

        MonOrderedObservableCollection<MonMenuItemViewModel> MenuItems { get; }

        /// <summary>
        /// This is the same MonWeightedAlphanumericItem type the node is a sort evaluator of and
        /// that FindItem takes, so one key type serves both sorting and lookup.
        /// </summary>
        MonWeightedAlphanumericItem ComparisionSubject { get; }

        void Search();

        void Populate();

        void ExpandAbove();

        void BeginMoveItem();

        void EndMoveItem();

        Task RemoveChildItem(bool selectNext, IMonTreeItemViewModelBase item);

        /// <summary>
        /// The result is typed as the non-generic base, so a match may be a node of any model.
        /// </summary>
        IMonTreeItemViewModelBase FindItem(MonWeightedAlphanumericItem subject);
    }

    /// <summary>
    /// Tree node of a known model and bound; covariant in both.
    /// </summary>
    public interface IMonTreeItemViewModel<out TBoundViewModel, out TModel> : IMonTreeItemViewModelBase,
        IMonKnownViewModel<TModel>, IMonKnownBoundViewModel<TBoundViewModel>
    {
    }
}
