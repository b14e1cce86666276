// Stand-in for the maker's device library: OPC UA client devices.
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.OpcUa;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Devices.OpcUaClient
{
    /// <summary>
    /// A device reading an OPC UA server; its tags use node id addresses. It keeps the server
    /// certificates it knows (<see cref="IMonX509CertificateOwner.Certificates"/>).
    /// </summary>
    public interface IMonOpcUaClientDevice : IMonDeviceBase, IMonX509CertificateOwner
    {
        /// <summary>Certificate (with private key) the client presents to the server.</summary>
        MonX509Bundle SecurityCertificate { get; }

        string Password { get; }

        MonOpcUaClientSecurityPolicyMode SecurityPolicyMode { get; }
    }
}
