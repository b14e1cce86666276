// Stand-in for the maker's store library: connector requesters.
using Briretec.Mos.Core.Devices.SubDevice;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// A requester: the sub-device of a connector channel that reads data periodically; tags are
    /// linked to it with connector addresses.
    /// </summary>
    public interface IMonAbstractRequester : IMonSubDevice, IMonCommonAbstractRequester
    {
        /// <summary>Kind of the channel; decides the addresses the requester's tags may have.</summary>
        MonConnectorType ConnectorType { get; }
    }
}
