// Stand-in for the maker's core library: arguments of expressions (methods).
using Briretec.Mos.Core.Common;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Method
{
    /// <summary>
    /// A named, typed argument of an expression; the name is unique among the expression's arguments of its kind.
    /// </summary>
    public interface IMonMethodArgument : IMonTextIdObject, IMonCommonTypedValueObject, IMonProvideObjectMetaInfo
    {
    }
}
