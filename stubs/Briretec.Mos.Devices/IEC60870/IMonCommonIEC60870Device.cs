// Stand-in for the maker's device library: IEC 60870-5 devices.
namespace Briretec.Mos.Devices.IEC60870
{
    /// <summary>
    /// The settable side of <see cref="IMonIEC60870Device"/>.
    /// </summary>
    public interface IMonCommonIEC60870Device : IMonIEC60870Device
    {
        new string DeviceTimeZone { get; set; }
    }
}
