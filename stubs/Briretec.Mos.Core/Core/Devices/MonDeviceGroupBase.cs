// Stand-in for the maker's core library: nodes holding primary devices.
using System;
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Core.ObjectModel;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Devices
{
    /// <summary>
    /// Implementation of <see cref="IMonDeviceGroup"/> shared by the device manager (the root group) and
    /// the device groups: the tracked device collection (JSON "Devices").
    /// </summary>
    public abstract class MonDeviceGroupBase : MonTextIdObject, IMonDeviceGroup, IMonHierarchicalNodeInternal<MonTextId, IMonPrimaryDevice>
    {
        private EventHandler<IMonCollectionChangedArgs<IMonPrimaryDevice>> _devicesChanged;

        protected MonDeviceGroupBase(MonTextId id) : base(id)
        {
            DeviceCollection = new MonChildCollection<MonTextId, IMonPrimaryDevice>(this, OnDevicesChanged);
        }

        protected MonChildCollection<MonTextId, IMonPrimaryDevice> DeviceCollection { get; }

        [JsonIgnore]
        public IEnumerable<IMonPrimaryDevice> Devices => DeviceCollection;

        [JsonProperty("Devices")]
        private IMonPrimaryDevice[] DevicesJson
        {
            get => DeviceCollection.ToArray();
            set
            {
                DeviceCollection.Clear();
                DeviceCollection.InsertRange(0, value ?? Array.Empty<IMonPrimaryDevice>());
            }
        }

        event EventHandler<IMonCollectionChangedArgs<IMonPrimaryDevice>> IMonHierarchicalNode<IMonPrimaryDevice>.ChildItemsChanged
        {
            add => _devicesChanged += value;
            remove => _devicesChanged -= value;
        }

        MonChildCollection<MonTextId, IMonPrimaryDevice> IMonHierarchicalNodeInternal<MonTextId, IMonPrimaryDevice>.Collection => DeviceCollection;

        /// <summary>
        /// True when a child of this node already has the id.
        /// </summary>
        public virtual bool ContainsId(MonTextId id) => DeviceCollection.ContainsId(id);

        public IMonPrimaryDevice CreateDevice(MonTextId id, Type type)
        {
            if (type == null || !typeof(IMonPrimaryDevice).IsAssignableFrom(type))
                throw new ArgumentException($"{type?.Name} is not a device type.", nameof(type));
            var device = (IMonPrimaryDevice)CreateNamed(type, id, ContainsId);
            DeviceCollection.Add(device);
            return device;
        }

        public void DeleteDevice(IMonPrimaryDevice device) => DeviceCollection.Remove(device);

        public IList<IMonPrimaryDevice> CopyDevices(IList<MonTextId> newIds, IList<MonStrongPath> paths)
        {
            foreach (var id in newIds.Take(paths.Count))
            {
                if (ContainsId(id)) throw new ArgumentException($"An object named '{id}' already exists in '{ID}'.");
            }

            return DeviceCollection.AddCopies(newIds, paths);
        }

        public void MoveDevice(IMonPrimaryDevice device)
        {
            if (ContainsId(device.ID) && !Devices.Contains(device))
                throw new ArgumentException($"An object named '{device.ID}' already exists in '{ID}'.");
            DeviceCollection.MoveItems(new[] { device });
        }

        protected virtual void OnDevicesChanged(IMonCollectionChangedArgs<IMonPrimaryDevice> e) => _devicesChanged?.Invoke(this, e);

        /// <summary>
        /// A new object of <paramref name="type"/> (public parameterless constructor) named <paramref name="id"/>;
        /// refuses an id <paramref name="isTaken"/> reports.
        /// </summary>
        internal static MonTextIdObject CreateNamed(Type type, MonTextId id, Func<MonTextId, bool> isTaken)
        {
            if (id == null) throw new ArgumentNullException(nameof(id));
            if (isTaken(id)) throw new ArgumentException($"An object named '{id}' already exists.");
            var item = (MonTextIdObject)Activator.CreateInstance(type);
            item.ID = id;
            return item;
        }
    }
}
