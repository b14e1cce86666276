// Stand-in for the maker's device library: OPC UA client devices.
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Devices.OpcUaClient
{
    /// <summary>
    /// A device reading an OPC UA server; its tags use node id addresses.
    /// </summary>
    public interface IMonOpcUaClientDevice : IMonDeviceBase
    {
        /// <summary>Certificate (with private key) the client presents to the server.</summary>
        MonX509Bundle SecurityCertificate { get; }

        string Password { get; }

        MonOpcUaClientSecurityPolicyMode SecurityPolicyMode { get; }
    }
}
