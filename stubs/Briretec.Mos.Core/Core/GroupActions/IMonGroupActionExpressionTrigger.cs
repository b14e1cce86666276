// Stand-in for the maker's core library: triggers given by an expression group action.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.GroupActions
{
    /// <summary>
    /// A trigger an expression group action adds to every expression (a detached description,
    /// not an object of the configuration).
    /// </summary>
    public interface IMonGroupActionExpressionTrigger : IMonUniqueObject<MonTextId>
    {
    }
}
