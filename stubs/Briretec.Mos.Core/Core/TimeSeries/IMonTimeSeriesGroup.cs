// Stand-in for the maker's core library: groups of time series.
using System.Collections.Generic;
using Briretec.Mos.Core.DataSources;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Stores;

namespace Briretec.Mos.Core.TimeSeries
{
    /// <summary>
    /// A node of the time series tree (the manager or a group): sub-groups and time series, unique
    /// by id across both. Every change is one undoable step.
    /// </summary>
    public interface IMonTimeSeriesGroup : IMonTextIdObject, IMonHierarchicalNode<IMonTimeSeriesGroup>, IMonHierarchicalNode<MonTimeSeries>
    {
        IEnumerable<IMonTimeSeriesGroup> Groups { get; }

        IEnumerable<MonTimeSeries> TimeSeries { get; }

        /// <summary>True when a sub-group or a time series has the id.</summary>
        bool ContainsId(MonTextId id);

        IMonTimeSeriesGroup CreateGroup(MonTextId id);

        void DeleteGroup(IMonTimeSeriesGroup group);

        /// <summary>Adds copies of the groups at the paths (with their content), named by the new ids.</summary>
        IList<IMonTimeSeriesGroup> CopyGroups(IList<MonTextId> newIds, IList<MonStrongPath> paths);

        /// <summary>Moves a group from its parent into this one; false when that is not possible.</summary>
        bool MoveGroup(IMonTimeSeriesGroup group);

        MonTimeSeries CreateTimeSeries(MonTextId id);

        void DeleteTimeSeries(IList<MonTimeSeries> items);

        void DeleteTimeSeries(int index, int count);

        IList<MonTimeSeries> CopyTimeSeries(IList<MonTextId> newIds, IList<MonStrongPath> paths);

        IList<MonTimeSeries> CopyTimeSeries(IMonTrackingObject source, IList<MonTextId> newIds, int index, int count);

        void MoveTimeSeries(IList<MonTimeSeries> items);

        void MoveTimeSeries(IMonTrackingObject source, int index, int count);

        /// <summary>
        /// Adds one time series per data source (named after it, made unique), recorded into <paramref name="store"/>.
        /// </summary>
        IList<MonTimeSeries> ImportFromDataSources(IEnumerable<IMonTimeSeriesDataSource> sources, IMonStoreProvider store);

        /// <summary>
        /// Reads time series from CSV text (see MonTimeSeriesManager.ExportCsv) into this group.
        /// </summary>
        void ImportCsv(string text);

        /// <summary>
        /// Applies the chosen settings to every time series of this group and its sub-groups.
        /// </summary>
        void PerformAction(MonTimeSeriesGroupActionSettings settings);
    }
}
