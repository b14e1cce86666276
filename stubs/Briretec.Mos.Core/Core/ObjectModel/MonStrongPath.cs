// Stand-in for the maker's core library: paths of objects in the object model.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Path of one object instance: its steps from the context plus its stamp, so the path stops
    /// matching when the object is deleted and another one takes its name. Used for clipboard
    /// containers and selections inside one session.
    /// </summary>
    public sealed class MonStrongPath : MonWeakPath
    {
        [JsonConstructor]
        public MonStrongPath(IEnumerable<MonWeakPathPoint> points, MonObjectStamp stamp) : base(points)
        {
            Stamp = stamp ?? throw new ArgumentNullException(nameof(stamp));
        }

        /// <summary>
        /// Stamp of the object the path leads to.
        /// </summary>
        public MonObjectStamp Stamp { get; }

        /// <summary>
        /// This path continued by <paramref name="tail"/> (a path relative to this path's object), with the
        /// tail's stamp.
        /// </summary>
        public MonStrongPath Concat(MonStrongPath tail) => new MonStrongPath(System.Linq.Enumerable.Concat(Points, tail.Points), tail.Stamp);

        public override bool Equals(MonWeakPath other) => base.Equals(other) && ((MonStrongPath)other).Stamp == Stamp;

        public override bool Equals(object obj) => base.Equals(obj);

        public override int GetHashCode() => HashCode.Combine(base.GetHashCode(), Stamp);

        public static bool operator ==(MonStrongPath a, MonStrongPath b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(MonStrongPath a, MonStrongPath b) => !(a == b);
    }
}
