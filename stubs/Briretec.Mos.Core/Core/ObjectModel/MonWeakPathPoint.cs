// Stand-in for the maker's core library: paths of objects in the object model.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// One step of a path: the kind and id of an object below its parent. Equal by value.
    /// </summary>
    public sealed class MonWeakPathPoint : IEquatable<MonWeakPathPoint>
    {
        [JsonConstructor]
        public MonWeakPathPoint(MonObjectType type, MonIdBase id)
        {
            Type = type;
            Id = id ?? throw new ArgumentNullException(nameof(id));
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public MonObjectType Type { get; }

        public MonIdBase Id { get; }

        public bool Equals(MonWeakPathPoint other) => other is not null && other.Type == Type && other.Id == Id;

        public override bool Equals(object obj) => Equals(obj as MonWeakPathPoint);

        public override int GetHashCode() => HashCode.Combine(Type, Id);

        public override string ToString() => Id.ToString();
    }
}
