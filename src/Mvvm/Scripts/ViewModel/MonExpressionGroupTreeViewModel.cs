/*
 * Builds the expressions document tree: from the script manager model it creates one root group
 * node owned by this tree, initializes that node with the model, and returns it as the only root
 * item.
 */
using System.Collections.Generic;
using DynamicData;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Core.Scripts;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel {
    public sealed class MonExpressionGroupTreeViewModel : MonTrackedTreeViewModel<MonExpressionsDocumentViewModel, MonRootExpressionGroupItemViewModel, MonScriptManager>, IMonExpressionGroupTreeViewModel {
        public MonExpressionGroupTreeViewModel(MonExpressionsDocumentViewModel bound) : base(bound)
            { }

        protected override IList<MonRootExpressionGroupItemViewModel> InitializeRootItems(MonScriptManager model) {
            var root = new MonRootExpressionGroupItemViewModel(this);
            root.Initialize(model);
            return new List<MonRootExpressionGroupItemViewModel> {
                root
            };
        }
        /// <summary>
        /// The explicit interface member exposes the tree's model as an expression group.
        /// </summary>
        IMonExpressionGroup IMonKnownViewModel<IMonExpressionGroup>.Model => Model;
    }
}
