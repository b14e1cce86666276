/*
 * Shared base for the input and output argument collection view models. It fixes the simplified
 * collection's generic arguments, with the property list as the bound context and text ids as
 * keys, and it builds each row as a MonMethodArgumentItemViewModel.
 */
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Core.Method;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Method.ViewModel
{
    /// <summary>
    /// Контекст с элементами коллекции аргументов метода - <see cref="IMonMethodArgument"/>.
    /// </summary>
    public abstract class MonMethodArgumentCollectionViewModel<TModel, TArgument> : 
        MonSimplifiedContextCollectionViewModel<IMonPropertyListViewModel, MonMethodArgumentItemViewModel<TArgument>, 
            TModel, MonTextId, TArgument>
        where TModel : IMonSummaryTrackingObject, IMonHierarchicalNode<TArgument>
        where TArgument : IMonMethodArgument
    {
        /// <summary>
        /// Returns a new item with no model. It starts tracking an argument only after
        /// InitializeCore receives one.
        /// </summary>
        protected override MonMethodArgumentItemViewModel<TArgument> CreateItemViewModel()
        {
            return new MonMethodArgumentItemViewModel<TArgument>();
        }
    }
}
