// Stand-in for the maker's store library: connector channels.
using System;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.ObjectModel;
using Newtonsoft.Json;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// Base of the connector channels. A channel only holds the connection: tags are linked to its
    /// requesters, so it cannot be linked and reads no addresses.
    /// </summary>
    public abstract class MonConnectorChannelBase : MonPrimaryDeviceBase, IMonAbstractConnectorChannel
    {
        [JsonIgnore]
        public abstract MonConnectorType ConnectorType { get; }

        public override bool CanBeLinked => false;

        public override IMonDataAddressPrototype ParseAddress(string text, MonPrototypeSettings settings) =>
            throw new FormatException($"'{ID}' is a channel: link the tag to one of its requesters.");
    }
}
