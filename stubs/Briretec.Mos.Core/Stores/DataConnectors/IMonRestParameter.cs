// Stand-in for the maker's store library: connector channels and requesters.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// A parameter a REST requester sends, as query parameter or HTTP header.
    /// </summary>
    public interface IMonRestParameter : IMonSummaryTrackingObject, IMonUniqueObject<MonUidId>
    {
        string Name { get; set; }

        string Value { get; set; }

        MonRestParameterKind Kind { get; set; }
    }
}
