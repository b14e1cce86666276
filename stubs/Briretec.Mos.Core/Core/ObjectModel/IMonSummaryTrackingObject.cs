// Stand-in for the maker's core library: object model interfaces.
namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// A tracked object shown as a whole in lists and trees (documents, collections, nodes).
    /// </summary>
    public interface IMonSummaryTrackingObject : IMonTrackingObject
    {
    }
}
