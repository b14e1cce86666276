// Stand-in for the maker's client library: runtime information of a server object.
namespace Briretec.Mos.Core.ServerManagement.Runtime
{
    /// <summary>
    /// Base of the runtime information the server reports for one of its objects.
    /// </summary>
    public abstract class MonRuntimeInfo
    {
    }
}
