/*
 * Nests tag groups below the root: each node made here is bound to and parented by the node that
 * creates it, while the shared base handles the tags, CSV and group actions.
 */
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Core.Tags;

namespace Briretec.Mos.Administrator.Mvvm.Tags.ViewModel
{
    /// <summary>
    /// Tree node for a tag group; the base class creates child nodes through CreateItemViewModel.
    /// </summary>
    public sealed class MonTagGroupItemViewModel
        : MonTagGroupItemViewModelBase<IMonTreeItemViewModel<IMonViewModelBase, IMonTagGroup>, MonTagGroupItemViewModel, IMonTagGroup>
    {
        /// <summary>
        /// The root node passes null as parent; nested nodes get their creating node.
        /// </summary>
        public MonTagGroupItemViewModel(IMonTreeItemViewModel<IMonViewModelBase, IMonTagGroup> bound, IMonTreeItemViewModelBase parent)
            : base(bound, parent)
        {
        }

        protected override MonTagGroupItemViewModel CreateItemViewModel(IMonTagGroup itemModel)
        {
            // This node serves as both the bound view model and the parent of the child.
            return new MonTagGroupItemViewModel(this, this);
        }
    }
}
