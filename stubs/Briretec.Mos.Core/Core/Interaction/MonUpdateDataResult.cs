// Stand-in for the maker's client library: outcome of a configuration sync.
namespace Briretec.Mos.Core.Interaction
{
    /// <summary>
    /// Ok: every change was stored; Rejected: the server refused some changes (see the response's
    /// BadIndices and Messages); Failed: nothing was stored.
    /// </summary>
    public enum MonUpdateDataResult
    {
        Ok,
        Rejected,
        Failed
    }
}
