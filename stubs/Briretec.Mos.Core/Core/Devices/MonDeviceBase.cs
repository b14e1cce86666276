// Stand-in for the maker's core library: base class of devices.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.Devices.SubDevice;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Security;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Devices
{
    /// <summary>
    /// Implementation of <see cref="IMonDeviceBase"/> shared by primary devices and sub-devices: the
    /// tracked sub-device collection (JSON "SubDevices"), the clients' permissions per role (JSON
    /// "LocalPermissions") and the count marker "$kind": "device".
    /// A device kind overrides <see cref="ParseAddress"/> and, if it holds sub-devices, <see cref="SubDeviceTypes"/>;
    /// it needs a public parameterless constructor (devices are created by type, then named).
    /// </summary>
    public abstract class MonDeviceBase : MonTextIdObject, IMonDeviceBase, IMonHierarchicalNodeInternal<MonTextId, IMonSubDevice>,
        IMonLocalClientAccessObject
    {
        private readonly MonChildCollection<MonTextId, IMonSubDevice> _subDevices;
        private readonly MonChildCollection<MonStampId, MonLocalClientAccessInfo> _localPermissions;
        private EventHandler<IMonCollectionChangedArgs<MonLocalClientAccessInfo>> _localPermissionsChanged;

        protected MonDeviceBase()
        {
            _subDevices = new MonChildCollection<MonTextId, IMonSubDevice>(this, e => ChildItemsChanged?.Invoke(this, e));
            _localPermissions = new MonChildCollection<MonStampId, MonLocalClientAccessInfo>(this, e => _localPermissionsChanged?.Invoke(this, e));
        }

        public event EventHandler<IMonCollectionChangedArgs<IMonSubDevice>> ChildItemsChanged;

        /// <summary>Marker the server counts devices by.</summary>
        [JsonProperty("$kind")]
        public string JsonKind => "device";

        [JsonIgnore]
        public virtual Type[] SubDeviceTypes => Type.EmptyTypes;

        [JsonIgnore]
        public virtual bool CanBeLinked => true;

        [JsonIgnore]
        public IEnumerable<IMonSubDevice> SubDevices => _subDevices;

        [JsonProperty("SubDevices")]
        private IMonSubDevice[] SubDevicesJson
        {
            get => _subDevices.ToArray();
            set
            {
                _subDevices.Clear();
                _subDevices.InsertRange(0, value ?? Array.Empty<IMonSubDevice>());
            }
        }

        MonChildCollection<MonTextId, IMonSubDevice> IMonHierarchicalNodeInternal<MonTextId, IMonSubDevice>.Collection => _subDevices;

        [JsonIgnore, Category("Client Access"), DisplayName("Client Access"), MonPropertyMetadata]
        public MonLocalClientAccessInfo[] LocalPermissions => _localPermissions.ToArray();

        [JsonProperty("LocalPermissions")]
        private MonLocalClientAccessInfo[] LocalPermissionsJson
        {
            get => _localPermissions.ToArray();
            set
            {
                _localPermissions.Clear();
                _localPermissions.InsertRange(0, value ?? Array.Empty<MonLocalClientAccessInfo>());
            }
        }

        event EventHandler<IMonCollectionChangedArgs<MonLocalClientAccessInfo>> IMonHierarchicalNode<MonLocalClientAccessInfo>.ChildItemsChanged
        {
            add => _localPermissionsChanged += value;
            remove => _localPermissionsChanged -= value;
        }

        public MonLocalClientAccessInfo CreatePermission(MonRole role) => MonLocalClientAccessInfo.AddTo(_localPermissions, role);

        public void DeletePermissions(IList<MonLocalClientAccessInfo> permissions) => _localPermissions.RemoveItems(permissions);

        public void DeletePermissions(int index, int count) => _localPermissions.RemoveSpan(index, count);

        public abstract IMonDataAddressPrototype ParseAddress(string text, MonPrototypeSettings settings);

        public IMonSubDevice CreateSubDevice(MonTextId id, Type type)
        {
            if (!SubDeviceTypes.Contains(type))
                throw new ArgumentException($"'{ID}' cannot hold a sub-device of type {type?.Name}.", nameof(type));
            var subDevice = (IMonSubDevice)MonDeviceGroupBase.CreateNamed(type, id, _subDevices.ContainsId);
            _subDevices.Add(subDevice);
            return subDevice;
        }

        public void DeleteSubDevice(IMonSubDevice subDevice) => _subDevices.Remove(subDevice);

        public IList<IMonSubDevice> CopySubDevices(IList<MonTextId> newIds, IList<MonStrongPath> paths) =>
            _subDevices.AddCopies(newIds, paths);

        public void MoveSubDevice(IMonSubDevice subDevice)
        {
            for (IMonTrackingObject node = this; node != null; node = node.GetParent())
            {
                if (ReferenceEquals(node, subDevice))
                    throw new InvalidOperationException($"'{subDevice.ID}' cannot be moved below itself.");
            }

            _subDevices.MoveItems(new[] { subDevice });
        }
    }
}
