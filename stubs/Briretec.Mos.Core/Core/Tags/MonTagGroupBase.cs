// Stand-in for the maker's core library: groups of tags.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Briretec.Mos.Core.Converters;
using Briretec.Mos.Core.CsvAction;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Validation;
using CsvHelper;
using CsvHelper.Configuration;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Tags
{
    /// <summary>
    /// What the tag manager and the tag groups share: sub-groups and tags in tracked child
    /// collections, create/delete/copy/move, CSV import/export and group actions.
    /// </summary>
    public abstract class MonTagGroupBase : MonTextIdObject, IMonTagGroup,
        IMonHierarchicalNodeInternal<MonTextId, IMonTagGroup>, IMonHierarchicalNodeInternal<MonTextId, MonTag>
    {
        private readonly MonChildCollection<MonTextId, IMonTagGroup> _groups;
        private readonly MonChildCollection<MonTextId, MonTag> _tags;
        private EventHandler<IMonCollectionChangedArgs<IMonTagGroup>> _groupsChanged;
        private EventHandler<IMonCollectionChangedArgs<MonTag>> _tagsChanged;

        protected MonTagGroupBase(MonTextId id) : base(id)
        {
            _groups = new MonChildCollection<MonTextId, IMonTagGroup>(this, e => _groupsChanged?.Invoke(this, e));
            _tags = new MonChildCollection<MonTextId, MonTag>(this, e => _tagsChanged?.Invoke(this, e));
        }

        [JsonIgnore]
        public IEnumerable<IMonTagGroup> Groups => _groups;

        [JsonIgnore]
        public IEnumerable<MonTag> Tags => _tags;

        /// <summary>
        /// Takes over the groups and tags of another group (a manager reloaded after reconnect or upload).
        /// </summary>
        protected void TakeContent(MonTagGroupBase other)
        {
            var groups = other.GroupsJson;
            var tags = other.TagsJson;
            other.GroupsJson = null;
            other.TagsJson = null;
            GroupsJson = groups;
            TagsJson = tags;
        }

        [JsonProperty("Groups")]
        private MonTagGroup[] GroupsJson
        {
            get => _groups.Cast<MonTagGroup>().ToArray();
            set
            {
                _groups.Clear();
                _groups.InsertRange(0, (value ?? Array.Empty<MonTagGroup>()).Cast<IMonTagGroup>().ToList());
            }
        }

        [JsonProperty("Tags")]
        private MonTag[] TagsJson
        {
            get => _tags.ToArray();
            set
            {
                _tags.Clear();
                _tags.InsertRange(0, value ?? Array.Empty<MonTag>());
            }
        }

        /// <summary>
        /// The tags of this group and of all its sub-groups.
        /// </summary>
        public IEnumerable<MonTag> AllTags() => _tags.Concat(_groups.Cast<MonTagGroupBase>().SelectMany(g => g.AllTags()));

        public bool ContainsId(MonTextId id) => _groups.ContainsId(id) || _tags.ContainsId(id);

        public IMonTagGroup CreateGroup(MonTextId id)
        {
            CheckFreeId(id);
            var group = new MonTagGroup(id);
            _groups.Add(group);
            return group;
        }

        public void DeleteGroup(IMonTagGroup group) => _groups.Remove(group);

        public IList<IMonTagGroup> CopyGroups(IList<MonTextId> newIds, IList<MonStrongPath> paths) =>
            _groups.AddCopies(newIds, paths);

        public bool MoveGroup(IMonTagGroup group)
        {
            for (IMonTrackingObject node = this; node != null; node = node.GetParent())
            {
                if (ReferenceEquals(node, group)) return false;
            }
            if (ContainsId(group.ID)) return false;
            _groups.MoveItems(new[] { group });
            return true;
        }

        public MonTag CreateTag(MonTextId id)
        {
            CheckFreeId(id);
            var tag = new MonTag(id);
            _tags.Add(tag);
            return tag;
        }

        public void DeleteTags(IList<MonTag> tags) => _tags.RemoveItems(tags);

        public void DeleteTags(int index, int count) => _tags.RemoveSpan(index, count);

        public IList<MonTag> CopyTags(IList<MonTextId> newIds, IList<MonStrongPath> paths) =>
            _tags.AddCopies(newIds, paths);

        public IList<MonTag> CopyTags(IMonTrackingObject source, IList<MonTextId> newIds, int index, int count) =>
            _tags.AddCopies(newIds, ((MonTagGroupBase)source)._tags.GetSpan(index, count));

        public void MoveTags(IList<MonTag> tags) => _tags.MoveItems(tags);

        public void MoveTags(IMonTrackingObject source, int index, int count) =>
            _tags.MoveItems(((MonTagGroupBase)source)._tags.GetSpan(index, count));

        ////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// CsvHelper settings of tag files: invariant culture, ',' delimiter, every field quoted;
        /// missing optional columns (DataType, IsStrict) read as empty.
        /// </summary>
        public static CsvConfiguration CreateCsvConfiguration() => new CsvConfiguration(CultureInfo.InvariantCulture)
        {
            Delimiter = ",",
            ShouldQuote = a => true,
            HeaderValidated = null,
            MissingFieldFound = null
        };

        public void ImportCsv(string text)
        {
            List<MonCsvTag> records;
            using (var reader = new CsvReader(new StringReader(text ?? string.Empty), CreateCsvConfiguration()))
            {
                records = reader.GetRecords<MonCsvTag>().ToList();
            }

            // Everything is checked first, so a bad row changes nothing.
            var rows = records.Select((r, i) => PrepareRow(r, i + 2)).ToList();

            using (BeginTransaction($"Import tags into '{ID}'"))
            {
                foreach (var row in rows)
                {
                    MonTagGroupBase group = this;
                    foreach (var name in row.GroupPath)
                    {
                        var id = new MonTextId(name);
                        group = (MonTagGroupBase)(group._groups.GetItemById(id) ?? group.CreateGroup(id));
                    }

                    var tagId = new MonTextId(row.Csv.Tag.Trim());
                    var tag = group._tags.GetItemById(tagId) ?? group.CreateTag(tagId);
                    tag.Device = row.Device;
                    tag.SetDataAddress(row.Address);
                    tag.DataType = row.DataType;
                    tag.IsStrict = row.Csv.IsStrict;
                    tag.UpdateRate = row.Csv.UpdateRate;
                    tag.AccessRights = row.Csv.Access;
                    tag.ChangeTrigger = row.Csv.ChangeTrigger;
                    tag.Comment = row.Csv.Comment;
                    tag.SetValueConverter(row.Converter);
                }
            }
        }

        /// <summary>
        /// The tags of this group and its sub-groups as CSV rows, group paths relative to this group.
        /// </summary>
        public IEnumerable<MonCsvTag> ExportCsvRows(string prefix = "")
        {
            foreach (var tag in _tags)
            {
                string devicePath = tag.Device == null ? string.Empty : MonPathUtils.GetDeviceObviousPath(tag.Device, ".");
                int split = devicePath.LastIndexOf('.');
                yield return new MonCsvTag
                {
                    TagGroup = prefix.TrimEnd('.'),
                    Tag = tag.ID.Text,
                    DeviceGroup = split < 0 ? string.Empty : devicePath.Substring(0, split),
                    Device = split < 0 ? devicePath : devicePath.Substring(split + 1),
                    Address = tag.DataAddress?.DisplayText ?? string.Empty,
                    DataType = tag.DataType?.Name ?? string.Empty,
                    IsStrict = tag.IsStrict,
                    UpdateRate = tag.UpdateRate,
                    Access = tag.AccessRights,
                    Converter = tag.ValueConverter?.DisplayText ?? string.Empty,
                    Comment = tag.Comment ?? string.Empty,
                    ChangeTrigger = tag.ChangeTrigger
                };
            }

            foreach (var group in _groups.Cast<MonTagGroupBase>())
            {
                foreach (var row in group.ExportCsvRows(prefix + group.ID.Text + "."))
                {
                    yield return row;
                }
            }
        }

        public void PerformAction(MonTagGroupActionSettings settings)
        {
            IMonDeviceBase device = settings.ModifyDevice && settings.DevicePath != null
                ? MonPathUtils.FindIdenticalObject(settings.DevicePath, Context) as IMonDeviceBase
                : null;
            using (BeginTransaction($"Group action on '{ID}'"))
            {
                foreach (var tag in AllTags().ToList())
                {
                    if (settings.ModifyDevice && tag.Device != device)
                    {
                        string address = tag.DataAddress?.DisplayText;
                        tag.Device = device;
                        try
                        {
                            // The address text is kept when the new device can read it.
                            tag.SetDataAddress(device == null || address == null ? null : device.ParseAddress(address, MonPrototypeSettings.DeepWithValidation));
                        }
                        catch (Exception)
                        {
                            tag.ResetDataAddress();
                        }
                    }
                    if (settings.ModifyDataType) tag.DataType = settings.DataType;
                    if (settings.ModifyIsStrict) tag.IsStrict = settings.IsStrict;
                    if (settings.ModifyUpdateRate) tag.UpdateRate = settings.UpdateRate;
                    if (settings.ModifyAccessRights) tag.AccessRights = settings.AccessRights;
                    if (settings.ModifyChangeTrigger) tag.ChangeTrigger = settings.ChangeTrigger;
                    if (settings.ModifyConverter) tag.SetValueConverter(settings.ConverterPrototype);
                }
            }
        }

        ////////////////////////////////////////////////////////////////////////////////

        event EventHandler<IMonCollectionChangedArgs<IMonTagGroup>> IMonHierarchicalNode<IMonTagGroup>.ChildItemsChanged
        {
            add => _groupsChanged += value;
            remove => _groupsChanged -= value;
        }

        event EventHandler<IMonCollectionChangedArgs<MonTag>> IMonHierarchicalNode<MonTag>.ChildItemsChanged
        {
            add => _tagsChanged += value;
            remove => _tagsChanged -= value;
        }

        MonChildCollection<MonTextId, IMonTagGroup> IMonHierarchicalNodeInternal<MonTextId, IMonTagGroup>.Collection => _groups;

        MonChildCollection<MonTextId, MonTag> IMonHierarchicalNodeInternal<MonTextId, MonTag>.Collection => _tags;

        private sealed class Row
        {
            public MonCsvTag Csv;
            public string[] GroupPath;
            public IMonDeviceBase Device;
            public IMonDataAddressPrototype Address;
            public MonDataType DataType;
            public IMonValueConverterPrototype Converter;
        }

        private Row PrepareRow(MonCsvTag csv, int line)
        {
            try
            {
                var row = new Row { Csv = csv };
                row.GroupPath = string.IsNullOrWhiteSpace(csv.TagGroup)
                    ? Array.Empty<string>()
                    : csv.TagGroup.Split('.').Select(x => x.Trim()).ToArray();
                foreach (var name in row.GroupPath.Append(csv.Tag?.Trim() ?? string.Empty))
                {
                    if (!MonTextIdValidator.IsValid(name))
                    {
                        throw new FormatException($"'{name}' is not a valid name.");
                    }
                }

                string device = string.IsNullOrWhiteSpace(csv.DeviceGroup) ? csv.Device?.Trim() : csv.DeviceGroup.Trim() + "." + csv.Device?.Trim();
                if (!string.IsNullOrWhiteSpace(device))
                {
                    row.Device = MonPathUtils.FindDevice(Context, device, ".")
                                 ?? throw new FormatException($"Device '{device}' not found.");
                }
                if (!string.IsNullOrWhiteSpace(csv.Address))
                {
                    if (row.Device == null)
                    {
                        throw new FormatException("An address needs a device.");
                    }
                    row.Address = row.Device.ParseAddress(csv.Address.Trim(), MonPrototypeSettings.DeepWithValidation);
                }
                if (!string.IsNullOrWhiteSpace(csv.DataType))
                {
                    row.DataType = MonDataType.Parse(csv.DataType);
                }
                if (!string.IsNullOrWhiteSpace(csv.Converter))
                {
                    row.Converter = MonValueConverterParser.Parse(csv.Converter, MonPrototypeSettings.DeepWithValidation);
                }
                if (csv.UpdateRate == 0)
                {
                    csv.UpdateRate = 1000;
                }
                return row;
            }
            catch (Exception e)
            {
                throw new FormatException($"Line {line}: {e.Message}", e);
            }
        }

        private void CheckFreeId(MonTextId id)
        {
            if (ContainsId(id))
            {
                throw new ArgumentException($"An object named '{id}' already exists in '{ID}'.");
            }
        }

        private IDisposable BeginTransaction(string text) =>
            Context?.ChangeTracker?.BeginTransaction(text) ?? System.Reactive.Disposables.Disposable.Empty;
    }
}
