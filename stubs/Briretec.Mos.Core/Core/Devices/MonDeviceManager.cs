// Stand-in for the maker's core library: the device tree of a configuration.
using System;
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Client.ObjectModel;
using Briretec.Mos.Core.ObjectModel;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Devices
{
    /// <summary>
    /// Root of the device tree: the root group, holding device groups and primary devices whose ids
    /// are unique across both (JSON "Groups" and "Devices").
    /// </summary>
    public class MonDeviceManager : MonDeviceGroupBase, IMonManager, IMonReloadableManager,
        IMonHierarchicalNode<IMonDeviceTreeObject>, IMonHierarchicalNodeInternal<MonTextId, IMonDeviceGroup>
    {
        private readonly MonChildCollection<MonTextId, IMonDeviceGroup> _groups;
        private EventHandler<IMonCollectionChangedArgs<IMonDeviceGroup>> _groupsChanged;
        private EventHandler<IMonCollectionChangedArgs<IMonDeviceTreeObject>> _treeChanged;

        public MonDeviceManager() : base(new MonTextId("Devices"))
        {
            _groups = new MonChildCollection<MonTextId, IMonDeviceGroup>(this, OnGroupsChanged);
        }

        public override MonObjectType ObjectType => MonObjectType.DeviceManager;

        [JsonIgnore]
        public IEnumerable<IMonDeviceGroup> Groups => _groups;

        [JsonProperty("Groups")]
        private MonDeviceGroup[] GroupsJson
        {
            get => _groups.Cast<MonDeviceGroup>().ToArray();
            set
            {
                _groups.Clear();
                _groups.InsertRange(0, value ?? Array.Empty<MonDeviceGroup>());
            }
        }

        event EventHandler<IMonCollectionChangedArgs<IMonDeviceGroup>> IMonHierarchicalNode<IMonDeviceGroup>.ChildItemsChanged
        {
            add => _groupsChanged += value;
            remove => _groupsChanged -= value;
        }

        /// <summary>
        /// Raised for groups and devices alike; indexes count the groups first, then the devices.
        /// </summary>
        event EventHandler<IMonCollectionChangedArgs<IMonDeviceTreeObject>> IMonHierarchicalNode<IMonDeviceTreeObject>.ChildItemsChanged
        {
            add => _treeChanged += value;
            remove => _treeChanged -= value;
        }

        MonChildCollection<MonTextId, IMonDeviceGroup> IMonHierarchicalNodeInternal<MonTextId, IMonDeviceGroup>.Collection => _groups;

        public override bool ContainsId(MonTextId id) => _groups.ContainsId(id) || base.ContainsId(id);

        public IMonDeviceGroup CreateGroup(MonTextId id)
        {
            if (ContainsId(id)) throw new ArgumentException($"An object named '{id}' already exists in '{ID}'.");
            var group = new MonDeviceGroup(id);
            _groups.Add(group);
            return group;
        }

        public void DeleteGroup(MonDeviceGroup group) => _groups.Remove(group);

        /// <summary>
        /// Adds a copy of the group at <paramref name="path"/> (with copies of its devices) named <paramref name="id"/>.
        /// </summary>
        public IMonDeviceGroup CopyGroup(MonTextId id, MonStrongPath path)
        {
            if (ContainsId(id)) throw new ArgumentException($"An object named '{id}' already exists in '{ID}'.");
            return _groups.AddCopies(new[] { id }, new[] { path })[0];
        }

        /// <summary>
        /// Adds a copy of the device at <paramref name="path"/> (with its sub-devices) named <paramref name="id"/>.
        /// </summary>
        public IMonPrimaryDevice CopyDevice(MonTextId id, MonStrongPath path) => CopyDevices(new[] { id }, new[] { path })[0];

        /// <summary>
        /// Takes over the groups and devices of a newly loaded manager (reload after reconnect or upload).
        /// </summary>
        public void ReplaceContent(IMonManager loaded)
        {
            var other = (MonDeviceManager)loaded;
            var groups = other._groups.ToArray();
            var devices = other.Devices.ToArray();
            other._groups.Clear();
            other.DeviceCollection.Clear();
            _groups.Clear();
            DeviceCollection.Clear();
            _groups.InsertRange(0, groups);
            DeviceCollection.InsertRange(0, devices);
        }

        protected override void OnDevicesChanged(IMonCollectionChangedArgs<IMonPrimaryDevice> e)
        {
            base.OnDevicesChanged(e);
            _treeChanged?.Invoke(this, new MonCollectionChangedArgs<IMonDeviceTreeObject>(e.Mode, e.AffectedItems, e.Index < 0 ? e.Index : e.Index + _groups.Count));
        }

        private void OnGroupsChanged(IMonCollectionChangedArgs<IMonDeviceGroup> e)
        {
            _groupsChanged?.Invoke(this, e);
            _treeChanged?.Invoke(this, e);
        }
    }
}
