// Stand-in for the maker's core library: object model interfaces.
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// A tracked object named by a <see cref="MonTextId"/>. Base implementation: <see cref="MonTextIdObject"/>.
    /// </summary>
    public interface IMonTextIdObject : IMonSummaryTrackingObject, IMonUniqueObject<MonTextId>
    {
        /// <summary>
        /// The id split into text and number parts, for natural sorting and search.
        /// </summary>
        MonAlphanumericExpression AlphanumericId { get; }

        /// <summary>
        /// True for an object that stays where it is (a manager): it cannot be cut or moved.
        /// </summary>
        bool IsStatic { get; }
    }
}
