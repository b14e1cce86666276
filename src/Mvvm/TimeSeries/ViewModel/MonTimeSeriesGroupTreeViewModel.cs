/*
 * Builds the time series tree, which has exactly one root. On initialization, the
 * MonTimeSeriesManager model is wrapped in a MonRootTimeSeriesGroupItemViewModel bound to this
 * tree, and that node is returned as the only root item.
 */
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Core.TimeSeries;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel
{
    /// <summary>
    /// Provides an implementation for the <see cref="IMonTimeSeriesGroupTreeViewModel" />.
    /// </summary>
    public sealed class MonTimeSeriesGroupTreeViewModel : MonTrackedTreeViewModel<MonTimeSeriesDocumentViewModel, MonRootTimeSeriesGroupItemViewModel, MonTimeSeriesManager>, IMonTimeSeriesGroupTreeViewModel
    {
        /// <inheritdoc />
        public MonTimeSeriesGroupTreeViewModel(MonTimeSeriesDocumentViewModel bound)
            : base(bound)
        {
        }

        /// <inheritdoc />
        protected override IList<MonRootTimeSeriesGroupItemViewModel> InitializeRootItems(MonTimeSeriesManager model)
        {
            // The root is constructed with this tree as its bound and initialized with the manager
            // before it is returned, so the list holds a ready node.
            var root = new MonRootTimeSeriesGroupItemViewModel(this);
            root.Initialize(model);
            return new List<MonRootTimeSeriesGroupItemViewModel> {root};
        }

        #region IMonKnownViewModel Interface Implementations

        /// <summary>
        /// Returns the typed Model as IMonTimeSeriesGroup.
        /// </summary>
        IMonTimeSeriesGroup IMonKnownViewModel<IMonTimeSeriesGroup>.Model => Model;

        #endregion
    }
}
