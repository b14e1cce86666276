// Stand-in for the maker's core library: base class of sub-devices.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Devices.SubDevice
{
    /// <summary>
    /// Base of the device kinds held by another device.
    /// </summary>
    public abstract class MonSubDeviceBase : MonDeviceBase, IMonSubDevice
    {
        public override MonObjectType ObjectType => MonObjectType.SubDevice;
    }
}
