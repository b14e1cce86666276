using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Core.Tags;

namespace Briretec.Mos.Administrator.Mvvm.Tags.ViewModel
{
    /// <summary>
    /// Tree for the tags document, with the tag manager as its model.
    /// </summary>
    public sealed class MonTagGroupTreeViewModel : MonTrackedTreeViewModel<MonTagsDocumentViewModel, MonRootTagGroupItemViewModel, MonTagManager>
    {
        public MonTagGroupTreeViewModel(MonTagsDocumentViewModel bound) : base(bound)
        {
        }

        /// <summary>
        /// The tree always has exactly one root, which wraps the whole tag manager.
        /// </summary>
        protected override IList<MonRootTagGroupItemViewModel> InitializeRootItems(MonTagManager model)
        {
            var root = new MonRootTagGroupItemViewModel(this);
            root.Initialize(model);
            return new List<MonRootTagGroupItemViewModel> { root };
        }
    }
}
