// Stand-in for the maker's device library: OPC UA client devices.
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Devices.OpcUaClient
{
    /// <summary>
    /// The settable side of <see cref="IMonOpcUaClientPrimaryDevice"/> used by the special editors.
    /// </summary>
    public interface IMonCommonOpcUaClientPrimaryDevice : IMonOpcUaClientPrimaryDevice
    {
        new string Password { get; set; }

        new MonX509Bundle SecurityCertificate { get; set; }
    }
}
