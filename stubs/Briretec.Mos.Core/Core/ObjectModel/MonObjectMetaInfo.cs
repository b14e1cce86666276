// Stand-in for the maker's core library: client-side state of one configuration object.
namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// State the client keeps about a configuration object. Not serialized with the configuration.
    /// </summary>
    public class MonObjectMetaInfo
    {
        /// <summary>
        /// True when the last tree search did not match the object, so its lists hide it.
        /// </summary>
        public bool IsHiddenInSearchResult { get; set; }
    }
}
