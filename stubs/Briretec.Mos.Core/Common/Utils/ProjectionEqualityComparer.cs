// Stand-in for the maker's common library: equality by a projected key.
using System;
using System.Collections.Generic;

namespace Briretec.Common.Utils
{
    /// <summary>
    /// Compares objects by a key taken from each, e.g. connections by their Guid.
    /// </summary>
    public class ProjectionEqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, object> _projection;

        private ProjectionEqualityComparer(Func<T, object> projection)
        {
            _projection = projection ?? throw new ArgumentNullException(nameof(projection));
        }

        /// <summary>
        /// Comparer that calls two objects equal when their keys are equal (<see cref="object.Equals(object, object)"/>).
        /// </summary>
        public static ProjectionEqualityComparer<T> Create<TKey>(Func<T, TKey> projection)
            => new ProjectionEqualityComparer<T>(x => projection(x));

        public bool Equals(T x, T y)
        {
            if (x == null || y == null) return x == null && y == null;
            return object.Equals(_projection(x), _projection(y));
        }

        public int GetHashCode(T obj) => obj == null ? 0 : _projection(obj)?.GetHashCode() ?? 0;
    }
}
