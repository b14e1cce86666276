// Stand-in for the maker's store library: connector channels and requesters.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// An HTTP header a REST channel sends with every request of its requesters.
    /// </summary>
    public interface IMonRestSharedHeader : IMonSummaryTrackingObject, IMonUniqueObject<MonUidId>
    {
        string Header { get; set; }

        string Text { get; set; }
    }
}
