// Stand-in for the maker's core library: arguments of expressions (methods).
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Method
{
    /// <summary>
    /// An input argument of an expression.
    /// </summary>
    public sealed class MonMethodInputArgument : MonMethodArgument, IMonMethodInputArgument
    {
        public MonMethodInputArgument(MonTextId id) : base(id)
        {
        }
    }
}
