// Stand-in for the maker's core library: sort key of a tree item.
using System;

namespace Briretec.Mos.Core.Utils
{
    /// <summary>
    /// Sort key of a tree or menu item: first the <see cref="Weight"/> (lower first, e.g. groups before
    /// items), then the <see cref="Expression"/> in natural order.
    /// </summary>
    public sealed class MonWeightedAlphanumericItem : IComparable<MonWeightedAlphanumericItem>, IComparable, IEquatable<MonWeightedAlphanumericItem>
    {
        public MonWeightedAlphanumericItem(int weight, MonAlphanumericExpression expression)
        {
            Weight = weight;
            Expression = expression ?? throw new ArgumentNullException(nameof(expression));
        }

        public int Weight { get; }

        public MonAlphanumericExpression Expression { get; }

        public int CompareTo(MonWeightedAlphanumericItem other)
        {
            if (other is null) return 1;
            int result = Weight.CompareTo(other.Weight);
            return result != 0 ? result : Expression.CompareTo(other.Expression);
        }

        public int CompareTo(object obj) => CompareTo(obj as MonWeightedAlphanumericItem);

        public bool Equals(MonWeightedAlphanumericItem other)
            => other is not null && Weight == other.Weight && Expression.Equals(other.Expression);

        public override bool Equals(object obj) => Equals(obj as MonWeightedAlphanumericItem);

        public override int GetHashCode() => HashCode.Combine(Weight, Expression);

        public override string ToString() => Expression.AsText;
    }
}
