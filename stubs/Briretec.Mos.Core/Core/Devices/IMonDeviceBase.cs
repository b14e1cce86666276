// Stand-in for the maker's core library: devices.
using System;
using System.Collections.Generic;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.Devices.SubDevice;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Devices
{
    /// <summary>
    /// A device (primary or sub-device): holds sub-devices and reads the address text of its tags.
    /// </summary>
    public interface IMonDeviceBase : IMonDeviceTreeObject, IMonHierarchicalNode<IMonSubDevice>
    {
        /// <summary>
        /// Kinds of sub-device this device can hold; empty when it holds none.
        /// </summary>
        Type[] SubDeviceTypes { get; }

        /// <summary>
        /// True when tags may be linked to this device.
        /// </summary>
        bool CanBeLinked { get; }

        IEnumerable<IMonSubDevice> SubDevices { get; }

        /// <summary>
        /// Creates a sub-device of one of the <see cref="SubDeviceTypes"/>.
        /// </summary>
        IMonSubDevice CreateSubDevice(MonTextId id, Type type);

        void DeleteSubDevice(IMonSubDevice subDevice);

        /// <summary>
        /// Adds copies of the sub-devices at <paramref name="paths"/>, named by <paramref name="newIds"/> (same order).
        /// </summary>
        IList<IMonSubDevice> CopySubDevices(IList<MonTextId> newIds, IList<MonStrongPath> paths);

        /// <summary>
        /// Moves a sub-device of another device here.
        /// </summary>
        void MoveSubDevice(IMonSubDevice subDevice);

        /// <summary>
        /// Reads the text form of an address of this device kind (the ToString() of its address prototypes).
        /// Throws <see cref="FormatException"/> when the text is not such an address.
        /// </summary>
        IMonDataAddressPrototype ParseAddress(string text, MonPrototypeSettings settings);
    }
}
