// Stand-in for the maker's store library: connector channels and requesters.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// An XML namespace of a REST requester's namespace table: the prefix XPath addresses use for the URI.
    /// </summary>
    public interface IMonNsTableItem : IMonSummaryTrackingObject, IMonUniqueObject<MonUidId>
    {
        string Prefix { get; set; }

        string Uri { get; set; }
    }
}
