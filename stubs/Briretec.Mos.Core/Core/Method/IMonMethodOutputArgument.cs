// Stand-in for the maker's core library: arguments of expressions (methods).
namespace Briretec.Mos.Core.Method
{
    /// <summary>
    /// An argument an expression returns.
    /// </summary>
    public interface IMonMethodOutputArgument : IMonMethodArgument
    {
    }
}
