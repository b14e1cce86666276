// Stand-in for the OPC UA SDK: browsing helper of a session.
using System.Linq;

namespace Opc.Ua.Client
{
    /// <summary>Browses the address space of a session's server with fixed settings (direction, reference type, node class mask, limit).</summary>
    public class Browser
    {
        public Browser(Session session)
        {
            Session = session;
        }

        public Session Session { get; }

        public BrowseDirection BrowseDirection { get; set; } = BrowseDirection.Forward;

        /// <summary>Reference type to follow. The stand-in server's references are all Organizes, which HierarchicalReferences includes as a subtype.</summary>
        public NodeId ReferenceTypeId { get; set; } = ReferenceTypeIds.HierarchicalReferences;

        public bool IncludeSubtypes { get; set; } = true;

        /// <summary>Node classes to return (bits of <see cref="NodeClass"/>); 0 returns all.</summary>
        public int NodeClassMask { get; set; }

        /// <summary>Return all references even when there are more than <see cref="MaxReferencesReturned"/>.</summary>
        public bool ContinueUntilDone { get; set; }

        /// <summary>Most references returned when not <see cref="ContinueUntilDone"/>; 0 means no limit.</summary>
        public uint MaxReferencesReturned { get; set; }

        /// <summary>The references of <paramref name="nodeId"/> that match the settings.</summary>
        public ReferenceDescriptionCollection Browse(NodeId nodeId)
        {
            var result = new ReferenceDescriptionCollection();
            var followsOrganizes = ReferenceTypeId == null || ReferenceTypeId == ReferenceTypeIds.Organizes
                                   || (IncludeSubtypes && ReferenceTypeId == ReferenceTypeIds.HierarchicalReferences);

            if (!followsOrganizes)
            {
                return result;
            }

            result.AddRange(Session.Browse(nodeId, BrowseDirection).Where(x => NodeClassMask == 0 || ((int)x.NodeClass & NodeClassMask) != 0));

            if (!ContinueUntilDone && MaxReferencesReturned > 0 && result.Count > MaxReferencesReturned)
            {
                result.RemoveRange((int)MaxReferencesReturned, result.Count - (int)MaxReferencesReturned);
            }

            return result;
        }
    }
}
