// Stand-in for the maker's core library: object model interfaces.
namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// An object that belongs to a configuration context.
    /// </summary>
    public interface IMonContextDependent
    {
        /// <summary>
        /// The context the object is attached to; null while it is detached (new or deleted).
        /// </summary>
        IMonContext Context { get; }
    }
}
