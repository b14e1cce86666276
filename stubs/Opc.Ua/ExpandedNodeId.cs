// Stand-in for the OPC UA SDK: node identifiers as references return them.
using System;

namespace Opc.Ua
{
    /// <summary>
    /// A node id as found in browse results. The stand-in only knows local nodes, so it wraps a
    /// <see cref="NodeId"/>; compared by value and written like it.
    /// </summary>
    public class ExpandedNodeId : IEquatable<ExpandedNodeId>
    {
        private readonly NodeId _nodeId;

        public ExpandedNodeId(NodeId nodeId)
        {
            _nodeId = nodeId ?? throw new ArgumentNullException(nameof(nodeId));
        }

        public ushort NamespaceIndex => _nodeId.NamespaceIndex;

        public IdType IdType => _nodeId.IdType;

        public object Identifier => _nodeId.Identifier;

        public static implicit operator ExpandedNodeId(NodeId nodeId) => nodeId == null ? null : new ExpandedNodeId(nodeId);

        public static explicit operator NodeId(ExpandedNodeId nodeId) => nodeId?._nodeId;

        public bool Equals(ExpandedNodeId other) => other is not null && _nodeId.Equals(other._nodeId);

        public override bool Equals(object obj) => Equals(obj as ExpandedNodeId);

        public override int GetHashCode() => _nodeId.GetHashCode();

        public static bool operator ==(ExpandedNodeId a, ExpandedNodeId b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(ExpandedNodeId a, ExpandedNodeId b) => !(a == b);

        public override string ToString() => _nodeId.ToString();
    }
}
