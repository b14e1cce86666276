// Stand-in for the maker's core library: base class of primary devices.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Devices
{
    /// <summary>
    /// Base of the device kinds created in a device group (Modbus, S7, OPC UA client, connector channels...).
    /// </summary>
    public abstract class MonPrimaryDeviceBase : MonDeviceBase, IMonPrimaryDevice
    {
        public override MonObjectType ObjectType => MonObjectType.Device;
    }
}
