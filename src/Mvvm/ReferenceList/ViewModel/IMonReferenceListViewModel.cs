using System;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.ReferenceList.ViewModel
{
    /// <summary>
    /// A check list of the items that the selected owner may reference.
    /// </summary>
    public interface IMonReferenceListViewModel : IMonPropertyViewerControlViewModelBase
    {
        string Hint { get; set; }
    }

    /// <summary>
    /// One entry of a reference list, sorted by its id; ticking it adds the reference.
    /// </summary>
    public interface IMonReferenceListItemViewModel : IMonViewModelBase, IMonIndexInfoProvider
    {
        event EventHandler<MonEvaluateSortingEventArgs<MonAlphanumericExpression>> EvaluateSorting;

        MonAlphanumericExpression Id { get; }

        bool IsSelected { get; set; }
    }
}
