// Stand-in for the maker's core library: arguments of expressions (methods).
namespace Briretec.Mos.Core.Method
{
    /// <summary>
    /// An argument passed into an expression.
    /// </summary>
    public interface IMonMethodInputArgument : IMonMethodArgument
    {
    }
}
