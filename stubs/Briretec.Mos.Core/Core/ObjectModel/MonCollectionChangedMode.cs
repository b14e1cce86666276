// Stand-in for the maker's core library: object model interfaces.
namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// What happened to a child collection.
    /// </summary>
    public enum MonCollectionChangedMode
    {
        ItemAdded,
        ItemRemoved,
        Reset
    }
}
