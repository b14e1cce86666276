// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// Base of the boolean types (the ones a logical NOT converter applies to).
    /// </summary>
    public abstract class MonBooleanDataType : MonDataType
    {
    }
}
