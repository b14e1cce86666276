using System;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
    /// <summary>
    /// View model that asks its owner to sort again by raising an event.
    /// </summary>
    public interface IMonSortEvaluatorViewModel : IMonViewModelBase
    {
        event EventHandler EvaluateSorting;
    }
}

namespace Briretec.Mos.Administrator.Mvvm.Common
{
    /// <summary>
    /// View model that asks its owner to sort again, passing the old and the new sort key.
    /// </summary>
    public interface IMonSortEvaluatorViewModel<T> : IMonViewModelBase
    {
        event EventHandler<MonEvaluateSortingEventArgs<T>> EvaluateSorting;
    }
}
