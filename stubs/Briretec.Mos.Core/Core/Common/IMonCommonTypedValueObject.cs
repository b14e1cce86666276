// Stand-in for the maker's core library: objects that hold a value of a chosen data type.
namespace Briretec.Mos.Core.Common
{
    /// <summary>
    /// Extra facts about a typed value object.
    /// </summary>
    public interface IMonCommonTypedValueObject : IMonTypedValueObject
    {
        /// <summary>
        /// True when a data type must be chosen; false when "none" (null) is allowed.
        /// </summary>
        bool IsRequired { get; }
    }
}
