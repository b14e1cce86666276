// Stand-in for the maker's store library: addresses of tags linked to an Influx connector.
using System.Collections.Generic;
using Briretec.Mos.Core.DataAddress;

namespace Briretec.Mos.Stores.Influx.DataAddresses
{
    /// <summary>
    /// Address of a field of the Influx connector's query result, in the series selected by a tag set.
    /// </summary>
    public interface IMonInfluxConnectorTagAddressPrototype : IMonDataAddressPrototype
    {
        string FieldKey { get; set; }

        /// <summary>The tag set (key/value pairs) of the series.</summary>
        IReadOnlyList<MonInfluxConnectorTagAddressTuplePrototype> ChildPrototypes { get; }
    }
}
