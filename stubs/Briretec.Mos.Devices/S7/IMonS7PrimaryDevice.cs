// Stand-in for the maker's device library: S7 devices.
using Briretec.Mos.Core.Devices;

namespace Briretec.Mos.Devices.S7
{
    /// <summary>
    /// An S7 controller; its tags use S7 addresses.
    /// </summary>
    public interface IMonS7PrimaryDevice : IMonPrimaryDevice
    {
    }
}
