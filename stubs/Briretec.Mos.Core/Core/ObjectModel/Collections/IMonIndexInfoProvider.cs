// Stand-in for the maker's core library: index bookkeeping of ordered collections.
namespace Briretec.Mos.Core.ObjectModel.Collections
{
    /// <summary>
    /// An item that can be held in index-keeping collections; usually
    /// <c>public IMonIndexInfo Index { get; } = new MonHybridIndexInfo(1);</c>
    /// </summary>
    public interface IMonIndexInfoProvider
    {
        IMonIndexInfo Index { get; }
    }
}
