// Stand-in for the maker's device library: IEC 60870-5-104 devices.
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Devices.IEC60870.CS104
{
    /// <summary>
    /// The settable side of <see cref="IMonIEC104PrimaryDevice"/> used by the certificate editors.
    /// </summary>
    public interface IMonCommonIEC104PrimaryDevice : IMonIEC104PrimaryDevice, IMonCommonIEC60870Device
    {
        new MonX509Bundle CustomCaCertificate { get; set; }

        new MonX509Bundle ClientCertificate { get; set; }
    }
}
