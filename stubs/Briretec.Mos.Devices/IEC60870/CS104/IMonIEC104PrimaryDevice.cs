// Stand-in for the maker's device library: IEC 60870-5-104 devices.
using Briretec.Mos.Core.Devices;

namespace Briretec.Mos.Devices.IEC60870.CS104
{
    /// <summary>
    /// An IEC 60870-5-104 station created in a device group.
    /// </summary>
    public interface IMonIEC104PrimaryDevice : IMonIEC104Device, IMonPrimaryDevice
    {
    }
}
