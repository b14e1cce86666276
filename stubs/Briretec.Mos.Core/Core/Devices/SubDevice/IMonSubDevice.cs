// Stand-in for the maker's core library: devices.
namespace Briretec.Mos.Core.Devices.SubDevice
{
    /// <summary>
    /// A device held by another device (e.g. a slave behind a gateway).
    /// </summary>
    public interface IMonSubDevice : IMonDeviceBase
    {
    }
}
