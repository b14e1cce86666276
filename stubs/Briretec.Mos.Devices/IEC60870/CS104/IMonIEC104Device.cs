// Stand-in for the maker's device library: IEC 60870-5-104 devices.
namespace Briretec.Mos.Devices.IEC60870.CS104
{
    /// <summary>
    /// An IEC 60870-5-104 (TCP/IP) station; its tags use IEC 60870 addresses.
    /// </summary>
    public interface IMonIEC104Device : IMonIEC60870Device
    {
    }
}
