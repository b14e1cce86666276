// Stand-in for the maker's core library: object model interfaces.
namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// An object with an id that is unique among its siblings. Setting ID renames the object.
    /// </summary>
    public interface IMonUniqueObject<TId> where TId : MonIdBase
    {
        TId ID { get; set; }
    }
}
