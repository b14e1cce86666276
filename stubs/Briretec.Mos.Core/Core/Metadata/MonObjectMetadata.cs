// Stand-in for the maker's core library: reader of the property viewer metadata of a type.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Briretec.Mos.Core.ObjectModel.Attributes;

namespace Briretec.Mos.Core.Metadata
{
    /// <summary>
    /// Reads the property metadata of a type from its <see cref="MonObjectMetadataAttribute"/> tables
    /// and its properties' <see cref="MonPropertyMetadataAttribute"/>s. Each result is built once per
    /// type by reflection and cached; callers must not change it.
    /// </summary>
    public static class MonObjectMetadata
    {
        private sealed class Entry
        {
            public IReadOnlyDictionary<string, MonObjectPropertyMetadata> Map;
            public IList<string> Order;
            public bool HasMetadata;
        }

        private static readonly ConcurrentDictionary<(Type, bool), Entry> Cache = new();

        /// <summary>
        /// Returns the metadata of the properties of a type, keyed by property name.
        /// </summary>
        /// <param name="type">Type to describe.</param>
        /// <param name="inherit">True to include the metadata declared by the base types; a derived
        /// declaration replaces the base one.</param>
        /// <param name="hasMetadata">True when any metadata was found.</param>
        public static IReadOnlyDictionary<string, MonObjectPropertyMetadata> GetPropertiesMap(Type type, bool inherit, out bool hasMetadata)
        {
            var entry = GetEntry(type, inherit);
            hasMetadata = entry.HasMetadata;
            return entry.Map;
        }

        /// <summary>
        /// Returns the property names of a type (base types included) in display order.
        /// </summary>
        public static IList<string> GetPropertiesOrderedList(Type type)
        {
            return GetEntry(type, true).Order;
        }

        private static Entry GetEntry(Type type, bool inherit)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            return Cache.GetOrAdd((type, inherit), key => Build(key.Item1, key.Item2));
        }

        private static Entry Build(Type type, bool inherit)
        {
            var map = new Dictionary<string, MonObjectPropertyMetadata>();
            var order = new List<string>();

            var chain = new List<Type>();
            for (var t = type; t != null && (inherit || t == type); t = t.BaseType)
                chain.Insert(0, t);

            foreach (var t in chain)
            {
                var tables = t.GetCustomAttribute<MonObjectMetadataAttribute>(false);
                if (tables != null)
                {
                    var properties = (IEnumerable<KeyValuePair<string, MonObjectPropertyMetadata>>)ReadStatic(tables.MetadataType, tables.PropertiesMemberName);
                    foreach (var pair in properties)
                        map[pair.Key] = pair.Value;
                    var names = tables.OrderMemberName != null
                        ? ((IEnumerable)ReadStatic(tables.MetadataType, tables.OrderMemberName)).Cast<string>()
                        : properties.Select(x => x.Key);
                    foreach (var name in names)
                    {
                        order.Remove(name);
                        order.Add(name);
                    }
                }

                var annotated = t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .Select(p => (Property: p, Attribute: p.GetCustomAttribute<MonPropertyMetadataAttribute>(true)))
                    .Where(x => x.Attribute != null)
                    .OrderBy(x => x.Attribute.Order)
                    .ThenBy(x => x.Property.MetadataToken);
                foreach (var (property, attribute) in annotated)
                {
                    map[property.Name] = attribute.ToMetadata();
                    if (!order.Contains(property.Name))
                        order.Add(property.Name);
                }
            }

            return new Entry
            {
                Map = new ReadOnlyDictionary<string, MonObjectPropertyMetadata>(map),
                Order = order.AsReadOnly(),
                HasMetadata = map.Count > 0,
            };
        }

        private static object ReadStatic(Type type, string memberName)
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            var value = type.GetField(memberName, flags)?.GetValue(null) ?? type.GetProperty(memberName, flags)?.GetValue(null);
            return value ?? throw new InvalidOperationException($"{type.Name}.{memberName} holds no metadata.");
        }
    }
}
