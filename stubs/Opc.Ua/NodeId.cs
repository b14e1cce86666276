// Stand-in for the OPC UA SDK: node identifiers.
using System;
using System.Globalization;

namespace Opc.Ua
{
    /// <summary>Kind of identifier a <see cref="NodeId"/> carries.</summary>
    public enum IdType
    {
        Numeric,
        String
    }

    /// <summary>
    /// Identifies a node of a server's address space: a namespace index plus a numeric or string
    /// identifier, written as "i=85" or "ns=2;s=Group/Tag". Compared by value.
    /// </summary>
    public class NodeId : IEquatable<NodeId>
    {
        public NodeId(uint value, ushort namespaceIndex = 0)
        {
            NamespaceIndex = namespaceIndex;
            IdType = IdType.Numeric;
            Identifier = value;
        }

        public NodeId(string value, ushort namespaceIndex)
        {
            NamespaceIndex = namespaceIndex;
            IdType = IdType.String;
            Identifier = value ?? throw new ArgumentNullException(nameof(value));
        }

        public ushort NamespaceIndex { get; }

        public IdType IdType { get; }

        /// <summary>The identifier: a boxed <see cref="uint"/> or a <see cref="string"/>.</summary>
        public object Identifier { get; }

        /// <summary>Parses the text form "[ns=N;]i=123" or "[ns=N;]s=text".</summary>
        public static NodeId Parse(string text)
        {
            if (text == null) throw new ArgumentNullException(nameof(text));

            ushort ns = 0;
            var rest = text;

            if (rest.StartsWith("ns=", StringComparison.Ordinal))
            {
                var end = rest.IndexOf(';');
                if (end < 0) throw new FormatException($"Invalid node id '{text}'.");
                ns = ushort.Parse(rest.Substring(3, end - 3), CultureInfo.InvariantCulture);
                rest = rest.Substring(end + 1);
            }

            if (rest.StartsWith("i=", StringComparison.Ordinal))
                return new NodeId(uint.Parse(rest.Substring(2), CultureInfo.InvariantCulture), ns);

            if (rest.StartsWith("s=", StringComparison.Ordinal))
                return new NodeId(rest.Substring(2), ns);

            throw new FormatException($"Invalid node id '{text}'.");
        }

        public bool Equals(NodeId other)
        {
            return other is not null && NamespaceIndex == other.NamespaceIndex && IdType == other.IdType && Equals(Identifier, other.Identifier);
        }

        public override bool Equals(object obj) => Equals(obj as NodeId);

        public override int GetHashCode() => HashCode.Combine(NamespaceIndex, IdType, Identifier);

        public static bool operator ==(NodeId a, NodeId b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(NodeId a, NodeId b) => !(a == b);

        public override string ToString()
        {
            var prefix = NamespaceIndex == 0 ? "" : $"ns={NamespaceIndex};";
            return IdType == IdType.Numeric
                ? prefix + "i=" + ((uint)Identifier).ToString(CultureInfo.InvariantCulture)
                : prefix + "s=" + Identifier;
        }
    }
}
