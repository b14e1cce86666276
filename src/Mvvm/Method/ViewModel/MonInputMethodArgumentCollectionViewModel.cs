/*
 * Exposes a method's input arguments as a collection view model. Items come from the model's
 * InputArguments, and new items are added through AddMethodInputArgument under an id passed
 * through a uniqueness check. Deletions, by item list or by index span, go straight to the model
 * and complete synchronously.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.Method;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Method.ViewModel
{
    /// <summary>
    /// Контекст с коллекцией входных аргументов метода.
    /// </summary>
    public sealed class MonInputMethodArgumentCollectionViewModel : MonMethodArgumentCollectionViewModel<
        MonExpression, IMonMethodInputArgument>
    {
        public const string TEMPLATE = "input";

        protected override IEnumerable<IMonMethodInputArgument> GetItems()
        {
            return Model.InputArguments;
        }

        protected override Task<MonResolveNewItemResult<IMonMethodInputArgument>> ResolveCreateNewItem(
            object protocol)
        {
            // The existing ids and their alphanumeric forms are given to the uniqueness check so
            // the candidate can be compared against them.
            IEnumerable<(MonTextId, MonAlphanumericExpression)> names = Model.InputArguments.Select(x => (x.ID, x.AlphanumericId));
            // The candidate is always "input1"; any change needed to avoid a clash is left to
            // EnsureNamesUniqueness.
            string text = TEMPLATE + "1";
            var newNames = new (MonTextId, MonAlphanumericExpression name)[]
            {
                (new MonTextId(text), MonAlphanumericExpression.GenerateFromString(text))
            };

            // The model is cast to its internal hierarchical interface to reach ContainsId, which
            // the uniqueness check gets as an extra test.
            var coll = ((IMonHierarchicalNodeInternal<MonTextId, IMonMethodInputArgument>) Model).Collection;
            MonTextId[] newItemNames =
                MonMosUtils.EnsureNamesUniqueness(names, newNames, coll.ContainsId);

            // Only one candidate was supplied, so only the first returned id is used, and the task
            // is already completed.
            return Task.FromResult(new MonResolveNewItemResult<IMonMethodInputArgument>(
                Model.AddMethodInputArgument(newItemNames[0])));
        }

        protected override Task ResolveDeleteItemsCore(IList<IMonMethodInputArgument> requiredItems)
        {
            Model.DeleteMethodInputArguments(requiredItems);
            return Task.CompletedTask;
        }

        protected override Task ResolveDeleteSpanCore(int index, int count)
        {
            Model.DeleteMethodInputArguments(index, count);
            return Task.CompletedTask;
        }
    }
}
