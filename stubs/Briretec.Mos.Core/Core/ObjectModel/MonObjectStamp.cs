// Stand-in for the maker's core library: identifiers of the object model.
using System;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Identity of one object instance, unchanged by renames and moves; every tracked object gets
    /// its own on creation (<see cref="IMonTrackingObject.Stamp"/>). Equal by value.
    /// </summary>
    public sealed class MonObjectStamp : IEquatable<MonObjectStamp>
    {
        [JsonConstructor]
        public MonObjectStamp(Guid value)
        {
            Value = value;
        }

        public Guid Value { get; }

        /// <summary>
        /// A new stamp, distinct from all others.
        /// </summary>
        public static MonObjectStamp New() => new MonObjectStamp(Guid.NewGuid());

        public bool Equals(MonObjectStamp other) => other is not null && other.Value == Value;

        public override bool Equals(object obj) => Equals(obj as MonObjectStamp);

        public override int GetHashCode() => Value.GetHashCode();

        public static bool operator ==(MonObjectStamp a, MonObjectStamp b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(MonObjectStamp a, MonObjectStamp b) => !(a == b);

        public override string ToString() => Value.ToString("N");
    }
}
