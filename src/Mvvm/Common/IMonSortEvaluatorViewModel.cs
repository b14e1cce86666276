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
