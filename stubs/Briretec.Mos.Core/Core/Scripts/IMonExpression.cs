// Stand-in for the maker's core library: expressions.
using Briretec.Mos.Core.Common;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Scripts
{
    /// <summary>
    /// A script computed on the server whose result is a value of a data type. Implementation:
    /// <see cref="MonExpression"/>.
    /// </summary>
    public interface IMonExpression : IMonTextIdObject, IMonCommonTypedValueObject
    {
        string Code { get; set; }

        string Comment { get; set; }
    }
}
