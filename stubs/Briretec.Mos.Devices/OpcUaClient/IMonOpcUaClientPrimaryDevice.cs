// Stand-in for the maker's device library: OPC UA client devices.
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.OpcUa;

namespace Briretec.Mos.Devices.OpcUaClient
{
    /// <summary>
    /// An OPC UA client connection (read view; <see cref="IMonCommonOpcUaClientPrimaryDevice"/> adds the setters).
    /// Holds the server certificates, each trusted or rejected.
    /// </summary>
    public interface IMonOpcUaClientPrimaryDevice : IMonOpcUaClientDevice, IMonPrimaryDevice, IMonX509CertificateOwner,
        IMonHierarchicalNodeInternal<MonThumbprintId, MonX509Certificate>
    {
        /// <summary>URL of the server ("opc.tcp://host:4840").</summary>
        string EndpointUrl { get; }

        /// <summary>Timeout of one request, in milliseconds.</summary>
        int RequestTimeout { get; }

        MonOpcUaClientSecurityPolicy SecurityPolicy { get; }
    }
}
