/*
 * Holds one OPC UA item as a node ID, data type, access rights and handle, each fixed in the
 * constructor. Every field except access is rejected if null. Equality and hashing use only node
 * ID, data type and access. The == and != operators route to the same comparison.
 */
using Briretec.Common.Utils;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Tags;
using Opc.Ua;
using System;

namespace Briretec.Mos.Administrator.Mvvm.OpcUaImport.Model
{
    public class MonOpcUaCsvImportItemModel : IEquatable<MonOpcUaCsvImportItemModel>
    {
        public MonOpcUaCsvImportItemModel(
            ExpandedNodeId nodeId,
            MonDataType dataType,
            MonTagAccessRights access,
            MonOpcUaItemHandle handle
        )
        {
            NodeId = nodeId ?? throw new ArgumentNullException(nameof(nodeId));
            DataType = dataType ?? throw new ArgumentNullException(nameof(dataType));
            Access = access;
            Handle = handle ?? throw new ArgumentNullException(nameof(handle));
        }

        public bool Equals(MonOpcUaCsvImportItemModel other)
        {
            if (other == null)
            {
                return false;
            }

            // 如果两个对象的类型不一致
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // Handle is left out, so two items that differ only in handle compare equal.
            return this.NodeId == other.NodeId
                && this.DataType == other.DataType
                && this.Access == other.Access;
        }

        public override bool Equals(object obj) => Equals(obj as MonOpcUaCsvImportItemModel);

        /// <summary>
        /// Hashes exactly the three fields Equals compares, so equal items share a hash code as
        /// dictionaries and sets require.
        /// </summary>
        public override int GetHashCode()
        {
            return BriretecUtils.GetCustomHashCode(new object[]
            {
                NodeId,
                DataType,
                Access
            });
        }

        /// <summary>
        /// With a null side, object.Equals makes two nulls equal and one null unequal; otherwise
        /// the instance Equals decides.
        /// </summary>
        public static bool operator ==(MonOpcUaCsvImportItemModel a, MonOpcUaCsvImportItemModel b)
        {
            if (a is null || b is null)
            {
                return object.Equals(a, b);
            }
            return a.Equals(b);
        }

        public static bool operator !=(MonOpcUaCsvImportItemModel a, MonOpcUaCsvImportItemModel b)
        {
            if (a is null || b is null)
            {
                return !object.Equals(a, b);
            }
            return !a.Equals(b);
        }

        public ExpandedNodeId NodeId { get; }

        public MonDataType DataType { get; }

        public MonTagAccessRights Access { get; }

        public MonOpcUaItemHandle Handle { get; }
    }
}
