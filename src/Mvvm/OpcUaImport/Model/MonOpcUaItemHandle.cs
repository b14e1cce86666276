/*
 * Describes one browsed OPC UA node and links to its parent handle, so the handles form a tree
 * that can be walked upward. The CSV export reads the result of GeneratePath with the node itself
 * last.
 */
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Utils;
using Opc.Ua;

namespace Briretec.Mos.Administrator.Mvvm.OpcUaImport.Model
{
    public class MonOpcUaItemHandle
    {
        public MonOpcUaItemHandle(MonOpcUaItemHandle parent)
        {
            Parent = parent;
        }

        public MonOpcUaItemHandle Parent { get; }

        public ExpandedNodeId NodeId { get; set; }

        public MonDataType DataType { get; set; }

        public string DisplayText { get; set; }

        public string BrowseName { get; set; }

        public bool IsOrganizing { get; set; }

        public byte AccessLevel { get; set; }

        public MonOpcUaItemHandle[] GeneratePath()
        {
            // The walk stops at a null parent, so a handle created with a null parent acts as a
            // root.
            return MonTreeUtils.GetTreeItemPath(this, x => x.Parent, x => x == null, x => x);
        }
    }
}
