// Stand-in for the OPC UA SDK: browse names.
namespace Opc.Ua
{
    /// <summary>A name qualified by a namespace index, such as a node's browse name.</summary>
    public class QualifiedName
    {
        public QualifiedName(string name, ushort namespaceIndex = 0)
        {
            Name = name;
            NamespaceIndex = namespaceIndex;
        }

        public string Name { get; }

        public ushort NamespaceIndex { get; }

        public override string ToString() => NamespaceIndex == 0 ? Name : $"{NamespaceIndex}:{Name}";
    }
}
