// Stand-in for the maker's core library: helpers between OPC UA and the object model.
using System.Collections.Generic;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Tags;
using Opc.Ua;

namespace Briretec.Mos.Core.Runtime.OpcUa
{
    /// <summary>
    /// Maps OPC UA data types and access levels to the object model's data types and tag access rights.
    /// </summary>
    public static class MonOpcUaUtils
    {
        // AccessLevel bits of the OPC UA specification.
        private const byte CURRENT_READ = 0x01;
        private const byte CURRENT_WRITE = 0x02;

        private static readonly Dictionary<NodeId, MonDataType> ScalarTypes = new Dictionary<NodeId, MonDataType>
        {
            [DataTypeIds.Boolean] = MonDataType.Boolean,
            [DataTypeIds.SByte] = MonDataType.Int,
            [DataTypeIds.Byte] = MonDataType.Byte,
            [DataTypeIds.Int16] = MonDataType.Int,
            [DataTypeIds.UInt16] = MonDataType.Word,
            [DataTypeIds.Int32] = MonDataType.Dint,
            [DataTypeIds.UInt32] = MonDataType.Dword,
            [DataTypeIds.Int64] = MonDataType.Long,
            [DataTypeIds.UInt64] = MonDataType.Qword,
            [DataTypeIds.Float] = MonDataType.Float,
            [DataTypeIds.Double] = MonDataType.Double,
            [DataTypeIds.String] = MonDataType.String,
            [DataTypeIds.DateTime] = MonDataType.DateTime,
        };

        /// <summary>
        /// True when a variable of that OPC UA data type and value rank (scalar or one-dimensional
        /// array) has a data type in the object model.
        /// </summary>
        public static bool IsKnownOpcUaDataType(NodeId dataTypeId, int valueRank) =>
            dataTypeId != null && ScalarTypes.ContainsKey(dataTypeId)
                               && (valueRank == ValueRanks.Scalar || valueRank == ValueRanks.OneDimension);

        /// <summary>
        /// The object model's data type of a variable (see <see cref="IsKnownOpcUaDataType"/>); null when there is none.
        /// </summary>
        public static MonDataType GetDataTypeByOpcUa(NodeId dataTypeId, int valueRank)
        {
            if (!IsKnownOpcUaDataType(dataTypeId, valueRank)) return null;
            var scalar = ScalarTypes[dataTypeId];
            return valueRank == ValueRanks.OneDimension ? new MonArrayDataType(scalar) : scalar;
        }

        /// <summary>
        /// Text of an OPC UA AccessLevel ("R", "W", "RW" or "None") and the tag access rights it gives.
        /// </summary>
        public static string GetAccessLevelDisplayText(byte accessLevel, out MonTagAccessRights rights)
        {
            rights = MonTagAccessRights.None;
            if ((accessLevel & CURRENT_READ) != 0) rights |= MonTagAccessRights.Read;
            if ((accessLevel & CURRENT_WRITE) != 0) rights |= MonTagAccessRights.Write;
            switch (rights)
            {
                case MonTagAccessRights.Read: return "R";
                case MonTagAccessRights.Write: return "W";
                case MonTagAccessRights.ReadWrite: return "RW";
                default: return "None";
            }
        }
    }
}
