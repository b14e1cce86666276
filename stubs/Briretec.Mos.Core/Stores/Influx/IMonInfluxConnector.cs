// Stand-in for the maker's store library: Influx connectors.
using Briretec.Mos.Core.Devices.SubDevice;
using Briretec.Mos.Stores.Common;
using Briretec.Mos.Stores.Connectors;

namespace Briretec.Mos.Stores.Influx
{
    /// <summary>
    /// Sub-device of an InfluxDB 2 channel that runs a Flux query; its tags address fields of the
    /// result (MonInfluxConnectorTagAddressPrototype).
    /// </summary>
    public interface IMonInfluxConnector : IMonSubDevice, IMonCommonSecurityPlugin, IMonCommonDatabaseConnector
    {
    }
}
