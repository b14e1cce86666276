// Stand-in for the maker's core library: arguments of expressions (methods).
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Method
{
    /// <summary>
    /// An output argument of an expression.
    /// </summary>
    public sealed class MonMethodOutputArgument : MonMethodArgument, IMonMethodOutputArgument
    {
        public MonMethodOutputArgument(MonTextId id) : base(id)
        {
        }
    }
}
