// Stand-in for the maker's core library: groups of time series.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Briretec.Mos.Core.DataSources;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Stores;
using CsvHelper;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.TimeSeries
{
    /// <summary>
    /// Implementation of <see cref="IMonTimeSeriesGroup"/> shared by the manager (the root) and the groups.
    /// </summary>
    public abstract class MonTimeSeriesGroupBase : MonTextIdObject, IMonTimeSeriesGroup,
        IMonHierarchicalNodeInternal<MonTextId, IMonTimeSeriesGroup>, IMonHierarchicalNodeInternal<MonTextId, MonTimeSeries>
    {
        /// <summary>Columns of the CSV form, in order.</summary>
        public static readonly string[] CsvColumns =
        {
            "Path", "Comment", "DataSource", "StoreProvider", "StoreAddress", "SamplingMode", "SamplingDeltaFactor",
            "DeadbandMode", "Deadband", "RepeatLastSample", "RepeatLastSampleFactor"
        };

        private readonly MonChildCollection<MonTextId, IMonTimeSeriesGroup> _groups;
        private readonly MonChildCollection<MonTextId, MonTimeSeries> _timeSeries;
        private EventHandler<IMonCollectionChangedArgs<IMonTimeSeriesGroup>> _groupsChanged;
        private EventHandler<IMonCollectionChangedArgs<MonTimeSeries>> _timeSeriesChanged;

        protected MonTimeSeriesGroupBase(MonTextId id) : base(id)
        {
            _groups = new MonChildCollection<MonTextId, IMonTimeSeriesGroup>(this, e => _groupsChanged?.Invoke(this, e));
            _timeSeries = new MonChildCollection<MonTextId, MonTimeSeries>(this, e => _timeSeriesChanged?.Invoke(this, e));
        }

        [JsonIgnore]
        public IEnumerable<IMonTimeSeriesGroup> Groups => _groups;

        [JsonIgnore]
        public IEnumerable<MonTimeSeries> TimeSeries => _timeSeries;

        [JsonProperty("Groups")]
        private IMonTimeSeriesGroup[] GroupsJson
        {
            get => _groups.ToArray();
            set
            {
                _groups.Clear();
                _groups.InsertRange(0, value ?? Array.Empty<IMonTimeSeriesGroup>());
            }
        }

        [JsonProperty("TimeSeries")]
        private MonTimeSeries[] TimeSeriesJson
        {
            get => _timeSeries.ToArray();
            set
            {
                _timeSeries.Clear();
                _timeSeries.InsertRange(0, value ?? Array.Empty<MonTimeSeries>());
            }
        }

        /// <summary>
        /// Takes over the groups and time series of <paramref name="other"/>, which is left empty.
        /// </summary>
        protected void TakeContent(MonTimeSeriesGroupBase other)
        {
            var groups = other._groups.ToArray();
            var timeSeries = other._timeSeries.ToArray();
            other._groups.Clear();
            other._timeSeries.Clear();
            _groups.Clear();
            _timeSeries.Clear();
            _groups.InsertRange(0, groups);
            _timeSeries.InsertRange(0, timeSeries);
        }

        public bool ContainsId(MonTextId id) => _groups.ContainsId(id) || _timeSeries.ContainsId(id);

        public IMonTimeSeriesGroup CreateGroup(MonTextId id)
        {
            CheckFreeId(id);
            var group = new MonTimeSeriesGroup(id);
            _groups.Add(group);
            return group;
        }

        public void DeleteGroup(IMonTimeSeriesGroup group) => _groups.Remove(group);

        public IList<IMonTimeSeriesGroup> CopyGroups(IList<MonTextId> newIds, IList<MonStrongPath> paths) =>
            _groups.AddCopies(newIds, paths);

        public bool MoveGroup(IMonTimeSeriesGroup group)
        {
            // A group cannot go into itself or below itself, nor where its name is taken.
            for (IMonTrackingObject node = this; node != null; node = node.GetParent())
            {
                if (ReferenceEquals(node, group)) return false;
            }

            if (ContainsId(group.ID)) return false;
            _groups.MoveItems(new[] { group });
            return true;
        }

        public MonTimeSeries CreateTimeSeries(MonTextId id)
        {
            CheckFreeId(id);
            var timeSeries = new MonTimeSeries(id);
            _timeSeries.Add(timeSeries);
            return timeSeries;
        }

        public void DeleteTimeSeries(IList<MonTimeSeries> items) => _timeSeries.RemoveItems(items);

        public void DeleteTimeSeries(int index, int count) => _timeSeries.RemoveSpan(index, count);

        public IList<MonTimeSeries> CopyTimeSeries(IList<MonTextId> newIds, IList<MonStrongPath> paths) =>
            _timeSeries.AddCopies(newIds, paths);

        public IList<MonTimeSeries> CopyTimeSeries(IMonTrackingObject source, IList<MonTextId> newIds, int index, int count) =>
            _timeSeries.AddCopies(newIds, ((MonTimeSeriesGroupBase)source)._timeSeries.GetSpan(index, count));

        public void MoveTimeSeries(IList<MonTimeSeries> items) => _timeSeries.MoveItems(items);

        public void MoveTimeSeries(IMonTrackingObject source, int index, int count) =>
            _timeSeries.MoveItems(((MonTimeSeriesGroupBase)source)._timeSeries.GetSpan(index, count));

        public IList<MonTimeSeries> ImportFromDataSources(IEnumerable<IMonTimeSeriesDataSource> sources, IMonStoreProvider store)
        {
            var result = new List<MonTimeSeries>();
            using (BeginTransaction("Import time series from data sources"))
            {
                foreach (var source in sources)
                {
                    var name = (source as IMonUniqueObject<MonTextId>)?.ID.Text ?? "TimeSeries";
                    var timeSeries = CreateTimeSeries(NextFreeId(name));
                    timeSeries.DataSource = source;
                    timeSeries.StoreProvider = store;
                    result.Add(timeSeries);
                }
            }

            return result;
        }

        public void ImportCsv(string text)
        {
            var context = Context;
            using var reader = new CsvReader(new StringReader(text ?? string.Empty), CultureInfo.InvariantCulture);
            if (!reader.Read() || !reader.ReadHeader())
            {
                return;
            }

            // Every row is read and checked first, so a bad row changes nothing.
            var rows = new List<(string[] Names, Action<MonTimeSeries> Apply)>();
            while (reader.Read())
            {
                var path = reader.GetField("Path")?.Trim();
                if (string.IsNullOrEmpty(path))
                {
                    throw new FormatException($"Row {reader.Parser.Row}: the path is empty.");
                }

                var comment = reader.GetField("Comment");
                var dataSourceText = reader.GetField("DataSource");
                var dataSource = string.IsNullOrWhiteSpace(dataSourceText) ? null
                    : MonPathUtils.FindDataSource(context, dataSourceText, ".")
                      ?? throw new FormatException($"Row {reader.Parser.Row}: data source '{dataSourceText}' not found.");
                var storeText = reader.GetField("StoreProvider");
                var store = string.IsNullOrWhiteSpace(storeText) ? null
                    : context?.StoreManager?.Collection.GetItemById(new MonTextId(storeText))
                      ?? throw new FormatException($"Row {reader.Parser.Row}: store '{storeText}' not found.");
                var addressText = reader.GetField("StoreAddress");
                // The store's address text does not depend on the series it is parsed for.
                var address = string.IsNullOrWhiteSpace(addressText) || store == null ? null
                    : store.ParseAddress(null, addressText, MonPrototypeSettings.DeepWithValidation);
                var samplingMode = Enum.Parse<MonTimeSeriesSamplingMode>(reader.GetField("SamplingMode"), true);
                var samplingDeltaFactor = double.Parse(reader.GetField("SamplingDeltaFactor"), CultureInfo.InvariantCulture);
                var deadbandMode = Enum.Parse<MonDeadbandMode>(reader.GetField("DeadbandMode"), true);
                var deadband = double.Parse(reader.GetField("Deadband"), CultureInfo.InvariantCulture);
                var repeatLastSample = bool.Parse(reader.GetField("RepeatLastSample"));
                var repeatLastSampleFactor = int.Parse(reader.GetField("RepeatLastSampleFactor"), CultureInfo.InvariantCulture);
                rows.Add((path.Split('.'), ts =>
                {
                    ts.Comment = comment;
                    ts.DataSource = dataSource;
                    ts.StoreProvider = store;
                    if (address == null) ts.ResetStoreAddress();
                    else ts.SetStoreAddress(address);
                    ts.SamplingMode = samplingMode;
                    ts.SamplingDeltaFactor = samplingDeltaFactor;
                    ts.DeadbandMode = deadbandMode;
                    ts.Deadband = deadband;
                    ts.RepeatLastSample = repeatLastSample;
                    ts.RepeatLastSampleFactor = repeatLastSampleFactor;
                }));
            }

            using (BeginTransaction("Import time series from CSV"))
            {
                foreach (var (names, apply) in rows)
                {
                    MonTimeSeriesGroupBase group = this;
                    foreach (var name in names.Take(names.Length - 1))
                    {
                        var id = new MonTextId(name);
                        group = (MonTimeSeriesGroupBase)(group._groups.GetItemById(id) ?? group.CreateGroup(id));
                    }

                    var tsId = new MonTextId(names[^1]);
                    apply(group._timeSeries.GetItemById(tsId) ?? group.CreateTimeSeries(tsId));
                }
            }
        }

        /// <summary>
        /// Writes the time series of this group and its sub-groups, one row each, with paths
        /// relative to this group.
        /// </summary>
        internal void WriteCsv(CsvWriter writer, string prefix)
        {
            foreach (var ts in _timeSeries)
            {
                writer.WriteField(prefix + ts.ID.Text);
                writer.WriteField(ts.Comment);
                writer.WriteField(ts.DataSource == null ? string.Empty : MonPathUtils.GetDataSourceObviousPath(ts.DataSource, "."));
                writer.WriteField(ts.StoreProvider?.ID.Text);
                writer.WriteField(ts.StoreAddress?.DisplayText);
                writer.WriteField(ts.SamplingMode.ToString());
                writer.WriteField(ts.SamplingDeltaFactor.ToString(CultureInfo.InvariantCulture));
                writer.WriteField(ts.DeadbandMode.ToString());
                writer.WriteField(ts.Deadband.ToString(CultureInfo.InvariantCulture));
                writer.WriteField(ts.RepeatLastSample.ToString());
                writer.WriteField(ts.RepeatLastSampleFactor.ToString(CultureInfo.InvariantCulture));
                writer.NextRecord();
            }

            foreach (var group in _groups.Cast<MonTimeSeriesGroupBase>())
            {
                group.WriteCsv(writer, prefix + group.ID.Text + ".");
            }
        }

        public void PerformAction(MonTimeSeriesGroupActionSettings settings)
        {
            var store = settings.ModifyStoreProvider && settings.StoreProviderPath != null
                ? MonPathUtils.FindIdenticalObject(settings.StoreProviderPath, Context) as IMonStoreProvider
                : null;
            using (BeginTransaction($"Group action on '{ID}'"))
            {
                foreach (var ts in AllTimeSeries())
                {
                    if (settings.ModifyStoreProvider)
                    {
                        var oldAddress = ts.StoreAddress?.DisplayText;
                        ts.StoreProvider = store;
                        ts.ResetStoreAddress();
                        if (!settings.LeaveAddressEmpty && store != null && oldAddress != null)
                        {
                            try
                            {
                                ts.SetStoreAddress(store.ParseAddress(ts, oldAddress, MonPrototypeSettings.DeepWithValidation));
                            }
                            catch (Exception)
                            {
                                // The old address does not fit the new store: the store chooses one.
                            }
                        }
                    }

                    if (settings.ModifyDeadbandMode) ts.DeadbandMode = settings.DeadbandMode;
                    if (settings.ModifyDeadband) ts.Deadband = settings.Deadband;
                    if (settings.ModifySamplingMode) ts.SamplingMode = settings.SamplingMode;
                    if (settings.ModifySamplingDeltaFactor) ts.SamplingDeltaFactor = settings.SamplingDeltaFactor;
                    if (settings.ModifyRepeatLastSample) ts.RepeatLastSample = settings.RepeatLastSample;
                    if (settings.ModifyRepeatLastSampleFactor) ts.RepeatLastSampleFactor = settings.RepeatLastSampleFactor;
                    settings.ApplyPermissions(ts);
                }
            }
        }

        /// <summary>
        /// The time series of this group and of all its sub-groups.
        /// </summary>
        public IEnumerable<MonTimeSeries> AllTimeSeries() =>
            _timeSeries.Concat(_groups.Cast<MonTimeSeriesGroupBase>().SelectMany(g => g.AllTimeSeries()));

        event EventHandler<IMonCollectionChangedArgs<IMonTimeSeriesGroup>> IMonHierarchicalNode<IMonTimeSeriesGroup>.ChildItemsChanged
        {
            add => _groupsChanged += value;
            remove => _groupsChanged -= value;
        }

        event EventHandler<IMonCollectionChangedArgs<MonTimeSeries>> IMonHierarchicalNode<MonTimeSeries>.ChildItemsChanged
        {
            add => _timeSeriesChanged += value;
            remove => _timeSeriesChanged -= value;
        }

        MonChildCollection<MonTextId, IMonTimeSeriesGroup> IMonHierarchicalNodeInternal<MonTextId, IMonTimeSeriesGroup>.Collection => _groups;

        MonChildCollection<MonTextId, MonTimeSeries> IMonHierarchicalNodeInternal<MonTextId, MonTimeSeries>.Collection => _timeSeries;

        private void CheckFreeId(MonTextId id)
        {
            if (ContainsId(id))
            {
                throw new ArgumentException($"An object named '{id}' already exists in '{ID}'.");
            }
        }

        private MonTextId NextFreeId(string name)
        {
            var id = new MonTextId(name);
            for (var i = 1; ContainsId(id); i++)
            {
                id = new MonTextId(name + i.ToString(CultureInfo.InvariantCulture));
            }

            return id;
        }

        private IDisposable BeginTransaction(string text) =>
            Context?.ChangeTracker?.BeginTransaction(text) ?? System.Reactive.Disposables.Disposable.Empty;
    }
}
