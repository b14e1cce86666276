// Stand-in for the maker's core library: objects that carry view state for lists and trees.
namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// An object of the configuration that carries a <see cref="MonObjectMetaInfo"/> (state the
    /// client keeps about the object, not part of the configuration).
    /// </summary>
    public interface IMonProvideObjectMetaInfo
    {
        /// <summary>
        /// The object's meta information; never null.
        /// </summary>
        MonObjectMetaInfo MetaInfo { get; }
    }
}
