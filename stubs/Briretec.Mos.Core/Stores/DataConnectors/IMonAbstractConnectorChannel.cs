// Stand-in for the maker's store library: connector channels.
using Briretec.Mos.Core.Devices;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// A connector channel: a device holding the connection to a data source; its requesters
    /// (sub-devices) read the data the tags are linked to.
    /// </summary>
    public interface IMonAbstractConnectorChannel : IMonPrimaryDevice
    {
        MonConnectorType ConnectorType { get; }
    }
}
