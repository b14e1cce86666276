// Stand-in for the maker's core library: triggers of expressions.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Scripts
{
    /// <summary>
    /// What makes an expression run: a period (<see cref="MonPeriodicTrigger"/>) or a change of a
    /// tag (<see cref="MonDataTrigger"/>). Named by a text id unique within the expression.
    /// </summary>
    public interface IMonExpressionTrigger : IMonTextIdObject, IMonProvideObjectMetaInfo
    {
    }
}
