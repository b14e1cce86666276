using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.TimeSeries;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel
{
    /// <summary>
    /// Adapts a time series group (or the time series manager) to the tree and the collection: sub-groups
    /// are the nodes, time series the leaves; every call goes straight to the model.
    /// </summary>
    public class MonTimeSeriesAdapter : MonOrganizedObjectAdapter<IMonTimeSeriesGroup, IMonTimeSeriesGroup, MonTimeSeries>
    {
        public MonTimeSeriesAdapter(IMonTimeSeriesGroup model) : base(model)
        {
        }

        public override IEnumerable<IMonTimeSeriesGroup> GetNodes() => Model.Groups;

        /// <summary>
        /// A group holds only one kind of node, so the command parameter is not used.
        /// </summary>
        public override IMonTimeSeriesGroup CreateNode(MonTextId id, object commandParameter) => Model.CreateGroup(id);

        public override void DeleteNode(IMonTimeSeriesGroup oldNode) => Model.DeleteGroup(oldNode);

        public override IList<IMonTimeSeriesGroup> CopyNodes(IList<MonTextId> newIds, IList<MonStrongPath> paths) => Model.CopyGroups(newIds, paths);

        public override bool MoveNode(IMonTimeSeriesGroup sourceNode) => Model.MoveGroup(sourceNode);

        public override IEnumerable<MonTimeSeries> GetLeafs() => Model.TimeSeries;

        public override MonTimeSeries CreateLeaf(MonTextId newId) => Model.CreateTimeSeries(newId);

        public override void DeleteLeafs(IList<MonTimeSeries> oldItems) => Model.DeleteTimeSeries(oldItems);

        public override void DeleteLeafs(int index, int count) => Model.DeleteTimeSeries(index, count);

        public override IList<MonTimeSeries> CopyLeafs(IList<MonTextId> newIds, IList<MonStrongPath> paths) => Model.CopyTimeSeries(newIds, paths);

        public override IList<MonTimeSeries> CopyLeafs(IMonTrackingObject source, IList<MonTextId> newIds, int index, int count) =>
            Model.CopyTimeSeries(source, newIds, index, count);

        public override void MoveLeafs(IList<MonTimeSeries> items) => Model.MoveTimeSeries(items);

        public override void MoveLeafs(IMonTrackingObject source, int index, int count) => Model.MoveTimeSeries(source, index, count);

        /// <summary>
        /// Groups and time series share one id space, so the id is checked against both.
        /// </summary>
        public override bool ContainsId(MonTextId id) => Model.ContainsId(id);
    }
}
