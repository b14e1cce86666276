// Stand-in for the maker's core library: device groups.
using System;
using System.Collections.Generic;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Devices
{
    /// <summary>
    /// A node holding primary devices: a device group or the device manager (the root group).
    /// </summary>
    public interface IMonDeviceGroup : IMonDeviceTreeObject, IMonHierarchicalNode<IMonPrimaryDevice>
    {
        IEnumerable<IMonPrimaryDevice> Devices { get; }

        /// <summary>
        /// Creates a device of <paramref name="type"/> (a class with a public parameterless constructor).
        /// </summary>
        IMonPrimaryDevice CreateDevice(MonTextId id, Type type);

        void DeleteDevice(IMonPrimaryDevice device);

        /// <summary>
        /// Adds copies of the devices at <paramref name="paths"/>, named by <paramref name="newIds"/> (same order).
        /// </summary>
        IList<IMonPrimaryDevice> CopyDevices(IList<MonTextId> newIds, IList<MonStrongPath> paths);

        /// <summary>
        /// Moves a device of another group here.
        /// </summary>
        void MoveDevice(IMonPrimaryDevice device);
    }
}
