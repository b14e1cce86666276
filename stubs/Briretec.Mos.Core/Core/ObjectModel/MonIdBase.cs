// Stand-in for the maker's core library: identifiers of the object model.
using System;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Base of all object identifiers. Two ids are equal when they are of the same kind and hold
    /// the same value. In JSON an id is written as its plain value (see <see cref="MonIdJsonConverter"/>).
    /// </summary>
    [JsonConverter(typeof(MonIdJsonConverter))]
    public abstract class MonIdBase : IEquatable<MonIdBase>
    {
        /// <summary>
        /// The value that decides equality; kinds with case-insensitive values return it normalized.
        /// </summary>
        protected abstract object Key { get; }

        /// <summary>
        /// The plain value written to JSON (string or number).
        /// </summary>
        public abstract object RawValue { get; }

        public bool Equals(MonIdBase other) =>
            other is not null && other.GetType() == GetType() && Equals(Key, other.Key);

        public override bool Equals(object obj) => Equals(obj as MonIdBase);

        public override int GetHashCode() => HashCode.Combine(GetType(), Key);

        public static bool operator ==(MonIdBase a, MonIdBase b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(MonIdBase a, MonIdBase b) => !(a == b);

        public override string ToString() => Convert.ToString(RawValue, System.Globalization.CultureInfo.InvariantCulture);
    }
}
