// Stand-in for the maker's core library: devices.
namespace Briretec.Mos.Core.Devices
{
    /// <summary>
    /// A device held by the device manager or a device group.
    /// </summary>
    public interface IMonPrimaryDevice : IMonDeviceBase
    {
    }
}
