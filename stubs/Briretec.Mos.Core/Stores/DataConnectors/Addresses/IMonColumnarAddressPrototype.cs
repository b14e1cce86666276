// Stand-in for the maker's store library: connector addresses.
using System.Collections.Generic;

namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// Address of a column of the rows a requester reads: the value column, the key columns that
    /// select the rows and which of the selected rows gives the value.
    /// </summary>
    public interface IMonColumnarAddressPrototype : IMonSpecificConnectorAddressPrototype
    {
        string ValueColumn { get; set; }

        MonDataSetAddressCursorMode CursorMode { get; set; }

        /// <summary>Zero-based row among the selected rows (cursor modes that use an index).</summary>
        int RowIndex { get; set; }

        /// <summary>Key columns, each compared with its value ("column = value").</summary>
        IReadOnlyList<MonColumnarAddressKey> Keys { get; }

        /// <summary>Adds a key column of a type the connector supports, with a unique name and a default value.</summary>
        MonColumnarAddressKey AddKey(MonExpressionValueType valueType);

        void RemoveKeys(IEnumerable<MonColumnarAddressKey> keys);
    }
}
