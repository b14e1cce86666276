// Stand-in for the maker's core library: paths of objects in the object model.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Path of an object by name: the kinds and ids from the context down to the object. It stays
    /// valid for whatever object later has that name (a reference kept in the configuration, e.g.
    /// a trigger's source tag or a client access role). Equal by value; text form "Tags.Group.Tag".
    /// </summary>
    public class MonWeakPath : IEquatable<MonWeakPath>
    {
        /// <summary>
        /// Separator of the text form.
        /// </summary>
        public const string SEPARATOR = ".";

        [JsonConstructor]
        public MonWeakPath(IEnumerable<MonWeakPathPoint> points)
        {
            Points = (points ?? throw new ArgumentNullException(nameof(points))).ToArray();
        }

        /// <summary>
        /// Steps from the context (excluded) down to the object (included).
        /// </summary>
        public IReadOnlyList<MonWeakPathPoint> Points { get; }

        /// <summary>
        /// Id of the last step (the object itself), as the given kind.
        /// </summary>
        public T LastId<T>() where T : MonIdBase => (T)Points[Points.Count - 1].Id;

        public virtual bool Equals(MonWeakPath other) =>
            other is not null && other.GetType() == GetType() && other.Points.SequenceEqual(Points);

        public override bool Equals(object obj) => Equals(obj as MonWeakPath);

        public override int GetHashCode() => Points.Aggregate(17, (h, p) => h * 31 + p.GetHashCode());

        public static bool operator ==(MonWeakPath a, MonWeakPath b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(MonWeakPath a, MonWeakPath b) => !(a == b);

        public override string ToString() => string.Join(SEPARATOR, Points.Select(x => x.ToString()));
    }
}
