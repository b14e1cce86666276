// Stand-in for the maker's core library: nodes of the device tree.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Devices
{
    /// <summary>
    /// Any node of the device tree: the manager, a group, a primary device or a sub-device.
    /// </summary>
    public interface IMonDeviceTreeObject : IMonTextIdObject
    {
    }
}
