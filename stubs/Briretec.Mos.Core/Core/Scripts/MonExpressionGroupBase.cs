// Stand-in for the maker's core library: groups of expressions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.Method;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Tags;
using CsvHelper;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Scripts
{
    /// <summary>
    /// Implementation of <see cref="IMonExpressionGroup"/> shared by the script manager (the root)
    /// and the groups, with the CSV form of expressions.
    /// </summary>
    public abstract class MonExpressionGroupBase : MonTextIdObject, IMonExpressionGroup,
        IMonHierarchicalNodeInternal<MonTextId, IMonExpressionGroup>, IMonHierarchicalNodeInternal<MonTextId, MonExpression>
    {
        /// <summary>
        /// Columns of the CSV form, in order. Lists are separated by ';': triggers as
        /// "Periodic:name:period" or "Data:name:Group.Tag", arguments as "name:DATATYPE", modules by id.
        /// </summary>
        public static readonly string[] CsvColumns =
        {
            "Path", "Comment", "DataType", "ExecutionQueueSize", "Triggers", "InputArguments", "OutputArguments", "Modules", "Code"
        };

        private readonly MonChildCollection<MonTextId, IMonExpressionGroup> _groups;
        private readonly MonChildCollection<MonTextId, MonExpression> _expressions;
        private EventHandler<IMonCollectionChangedArgs<IMonExpressionGroup>> _groupsChanged;
        private EventHandler<IMonCollectionChangedArgs<MonExpression>> _expressionsChanged;

        protected MonExpressionGroupBase(MonTextId id) : base(id)
        {
            _groups = new MonChildCollection<MonTextId, IMonExpressionGroup>(this, e => _groupsChanged?.Invoke(this, e));
            _expressions = new MonChildCollection<MonTextId, MonExpression>(this, e => _expressionsChanged?.Invoke(this, e));
        }

        [JsonIgnore]
        public IEnumerable<IMonExpressionGroup> Groups => _groups;

        [JsonIgnore]
        public IEnumerable<MonExpression> Expressions => _expressions;

        [JsonProperty("Groups")]
        private IMonExpressionGroup[] GroupsJson
        {
            get => _groups.ToArray();
            set
            {
                _groups.Clear();
                _groups.InsertRange(0, value ?? Array.Empty<IMonExpressionGroup>());
            }
        }

        [JsonProperty("Expressions")]
        private MonExpression[] ExpressionsJson
        {
            get => _expressions.ToArray();
            set
            {
                _expressions.Clear();
                _expressions.InsertRange(0, value ?? Array.Empty<MonExpression>());
            }
        }

        public bool ContainsId(MonTextId id) => _groups.ContainsId(id) || _expressions.ContainsId(id);

        public IMonExpressionGroup CreateGroup(MonTextId id)
        {
            CheckFreeId(id);
            var group = new MonExpressionGroup(id);
            _groups.Add(group);
            return group;
        }

        public void DeleteGroup(IMonExpressionGroup group) => _groups.Remove(group);

        public IList<IMonExpressionGroup> CopyGroups(IList<MonTextId> newIds, IList<MonStrongPath> paths) =>
            _groups.AddCopies(newIds, paths);

        public bool MoveGroup(IMonExpressionGroup group)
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

        public MonExpression CreateExpression(MonTextId id)
        {
            CheckFreeId(id);
            var expression = new MonExpression(id);
            _expressions.Add(expression);
            return expression;
        }

        public void DeleteExpressions(IList<MonExpression> items) => _expressions.RemoveItems(items);

        public void DeleteExpressions(int index, int count) => _expressions.RemoveSpan(index, count);

        public IList<MonExpression> CopyExpressions(IList<MonTextId> newIds, IList<MonStrongPath> paths) =>
            _expressions.AddCopies(newIds, paths);

        public IList<MonExpression> CopyExpressions(IMonTrackingObject source, IList<MonTextId> newIds, int index, int count) =>
            _expressions.AddCopies(newIds, ((MonExpressionGroupBase)source)._expressions.GetSpan(index, count));

        public void MoveExpressions(IList<MonExpression> items) => _expressions.MoveItems(items);

        public void MoveExpressions(IMonTrackingObject source, int index, int count) =>
            _expressions.MoveItems(((MonExpressionGroupBase)source)._expressions.GetSpan(index, count));

        /// <summary>
        /// The expressions of this group and of all its sub-groups.
        /// </summary>
        public IEnumerable<MonExpression> AllExpressions() =>
            _expressions.Concat(_groups.Cast<MonExpressionGroupBase>().SelectMany(g => g.AllExpressions()));

        public void PerformAction(MonExpressionGroupActionSettings settings)
        {
            if (settings == null) throw new ArgumentNullException(nameof(settings));
            using (BeginTransaction($"Group action on '{ID}'"))
            {
                foreach (var expression in AllExpressions().ToList())
                {
                    settings.Apply(expression);
                }
            }
        }

        ////////////////////////////////////////////////////////////////////////////////
        #region CSV

        public void ImportCsv(string text)
        {
            var context = Context;
            using var reader = new CsvReader(new StringReader(text ?? string.Empty), CultureInfo.InvariantCulture);
            if (!reader.Read() || !reader.ReadHeader())
            {
                return;
            }

            // Every row is read and checked first, so a bad row changes nothing.
            var rows = new List<(string[] Names, Action<MonExpression> Apply)>();
            while (reader.Read())
            {
                var row = reader.Parser.Row;
                var path = reader.GetField("Path")?.Trim();
                if (string.IsNullOrEmpty(path))
                {
                    throw new FormatException($"Row {row}: the path is empty.");
                }

                var comment = reader.GetField("Comment");
                var dataType = ParseDataType(reader.GetField("DataType"), row);
                var queueSize = int.Parse(reader.GetField("ExecutionQueueSize"), CultureInfo.InvariantCulture);
                var code = reader.GetField("Code");
                var triggers = SplitList(reader.GetField("Triggers")).Select(item =>
                {
                    var parts = item.Split(':', 3);
                    if (parts.Length != 3) throw new FormatException($"Row {row}: trigger '{item}' is not 'Kind:name:value'.");
                    var triggerId = new MonTextId(parts[1]);
                    if (parts[0].Equals("Periodic", StringComparison.OrdinalIgnoreCase))
                    {
                        var period = int.Parse(parts[2], CultureInfo.InvariantCulture);
                        return (Action<MonExpression>)(e => e.AddPeriodicTrigger(triggerId, period));
                    }

                    if (parts[0].Equals("Data", StringComparison.OrdinalIgnoreCase))
                    {
                        var tag = parts[2].GetWeakPathToTag(".").FindSimilarObject<MonTag>(context)
                                  ?? throw new FormatException($"Row {row}: tag '{parts[2]}' not found.");
                        return e => e.AddDataTrigger(triggerId, tag);
                    }

                    throw new FormatException($"Row {row}: unknown trigger kind '{parts[0]}'.");
                }).ToList();
                var inputs = ParseArguments(reader.GetField("InputArguments"), row);
                var outputs = ParseArguments(reader.GetField("OutputArguments"), row);
                var modules = SplitList(reader.GetField("Modules")).Select(m =>
                    context?.ScriptManager?.Collection?.GetItemById(new MonTextId(m)) ?? throw new FormatException($"Row {row}: module '{m}' not found.")).ToList();
                rows.Add((path.Split('.'), expression =>
                {
                    expression.Comment = comment;
                    expression.DataType = dataType;
                    expression.ExecutionQueueSize = queueSize;
                    expression.Code = code;
                    expression.DeleteTriggers(0, expression.Triggers.Count());
                    triggers.ForEach(add => add(expression));
                    expression.DeleteMethodInputArguments(0, expression.InputArguments.Count());
                    foreach (var (id, type) in inputs)
                    {
                        expression.AddMethodInputArgument(id).DataType = type;
                    }

                    expression.DeleteMethodOutputArguments(0, expression.OutputArguments.Count());
                    foreach (var (id, type) in outputs)
                    {
                        expression.AddMethodOutputArgument(id).DataType = type;
                    }

                    expression.Exclude(expression.Modules.ToList());
                    expression.Include(modules);
                }));
            }

            using (BeginTransaction("Import expressions from CSV"))
            {
                foreach (var (names, apply) in rows)
                {
                    MonExpressionGroupBase group = this;
                    foreach (var name in names.Take(names.Length - 1))
                    {
                        var id = new MonTextId(name);
                        group = (MonExpressionGroupBase)(group._groups.GetItemById(id) ?? group.CreateGroup(id));
                    }

                    var expressionId = new MonTextId(names[^1]);
                    apply(group._expressions.GetItemById(expressionId) ?? group.CreateExpression(expressionId));
                }
            }
        }

        /// <summary>
        /// Writes the expressions of this group and its sub-groups, one row each, with paths
        /// relative to this group.
        /// </summary>
        internal void WriteCsv(CsvWriter writer, string prefix)
        {
            foreach (var e in _expressions)
            {
                writer.WriteField(prefix + e.ID.Text);
                writer.WriteField(e.Comment);
                writer.WriteField(e.DataType?.Name);
                writer.WriteField(e.ExecutionQueueSize.ToString(CultureInfo.InvariantCulture));
                writer.WriteField(string.Join(";", e.Triggers.Select(t => t switch
                {
                    MonPeriodicTrigger p => $"Periodic:{p.ID.Text}:{p.Period.ToString(CultureInfo.InvariantCulture)}",
                    MonDataTrigger d => $"Data:{d.ID.Text}:{(d.Source == null ? string.Empty : d.Source.GetObjectWeakPath().GetTagObviousPath("."))}",
                    _ => string.Empty
                })));
                writer.WriteField(string.Join(";", e.InputArguments.Select(a => $"{a.ID.Text}:{a.DataType?.Name}")));
                writer.WriteField(string.Join(";", e.OutputArguments.Select(a => $"{a.ID.Text}:{a.DataType?.Name}")));
                writer.WriteField(string.Join(";", e.Modules.Where(l => l.Module != null).Select(l => l.ModuleId.Text)));
                writer.WriteField(e.Code);
                writer.NextRecord();
            }

            foreach (var group in _groups.Cast<MonExpressionGroupBase>())
            {
                group.WriteCsv(writer, prefix + group.ID.Text + ".");
            }
        }

        private static IEnumerable<string> SplitList(string text) =>
            (text ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

        private static MonDataType ParseDataType(string name, int row) =>
            MonDataType.TryParse(name?.Trim(), out var type) ? type : throw new FormatException($"Row {row}: unknown data type '{name}'.");

        private static IEnumerable<(MonTextId, MonDataType)> ParseArguments(string text, int row) =>
            SplitList(text).Select(item =>
            {
                var parts = item.Split(':', 2);
                if (parts.Length != 2) throw new FormatException($"Row {row}: argument '{item}' is not 'name:DATATYPE'.");
                return (new MonTextId(parts[0]), ParseDataType(parts[1], row));
            }).ToList();

        #endregion
        ////////////////////////////////////////////////////////////////////////////////

        event EventHandler<IMonCollectionChangedArgs<IMonExpressionGroup>> IMonHierarchicalNode<IMonExpressionGroup>.ChildItemsChanged
        {
            add => _groupsChanged += value;
            remove => _groupsChanged -= value;
        }

        event EventHandler<IMonCollectionChangedArgs<MonExpression>> IMonHierarchicalNode<MonExpression>.ChildItemsChanged
        {
            add => _expressionsChanged += value;
            remove => _expressionsChanged -= value;
        }

        MonChildCollection<MonTextId, IMonExpressionGroup> IMonHierarchicalNodeInternal<MonTextId, IMonExpressionGroup>.Collection => _groups;

        MonChildCollection<MonTextId, MonExpression> IMonHierarchicalNodeInternal<MonTextId, MonExpression>.Collection => _expressions;

        private void CheckFreeId(MonTextId id)
        {
            if (ContainsId(id))
            {
                throw new ArgumentException($"An object named '{id}' already exists in '{ID}'.");
            }
        }

        /// <summary>
        /// Groups the following changes into one undoable step (nothing when detached).
        /// </summary>
        protected IDisposable BeginTransaction(string text) =>
            Context?.ChangeTracker?.BeginTransaction(text) ?? System.Reactive.Disposables.Disposable.Empty;
    }
}
