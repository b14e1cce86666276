// Stand-in for the maker's device library: IEC 60870-5 devices.
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Devices.IEC60870
{
    /// <summary>
    /// An IEC 60870-5 station (read view; <see cref="IMonCommonIEC60870Device"/> adds the setter used by the editors).
    /// </summary>
    public interface IMonIEC60870Device : IMonDeviceBase
    {
        /// <summary>IANA id of the time zone of the station's timestamps.</summary>
        string DeviceTimeZone { get; }

        /// <summary>CA certificate checking the station's TLS certificate; null trusts the system's CAs.</summary>
        MonX509Bundle CustomCaCertificate { get; }

        /// <summary>Certificate (with private key) the server presents over TLS.</summary>
        MonX509Bundle ClientCertificate { get; }
    }
}
