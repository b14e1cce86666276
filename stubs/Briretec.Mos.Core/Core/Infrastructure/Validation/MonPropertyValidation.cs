// Stand-in for the maker's core library: the engine that checks a property value against its validation attributes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Core.Infrastructure.Validation
{
    /// <summary>
    /// Checks values against the <see cref="MonValidationAttribute"/>s of a property. The attributes of
    /// each type and property are read once by reflection and cached. Validated setters call
    /// <see cref="Validate"/> before storing the value.
    /// </summary>
    public static class MonPropertyValidation
    {
        private static readonly ConcurrentDictionary<(Type, string), (PropertyInfo Property, MonValidationAttribute[] Rules)> Cache = new();

        /// <summary>
        /// Returns the messages of all rules the value breaks; empty when it is valid or the
        /// property has no rules.
        /// </summary>
        /// <param name="owner">Object holding the property.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">Value being assigned.</param>
        public static IList<string> GetErrors(object owner, string propertyName, object value)
        {
            var (property, rules) = GetRules(owner, propertyName);
            return rules.Select(r => r.GetError(value, r.FieldName ?? property.Name)).Where(e => e != null).ToList();
        }

        /// <summary>
        /// Throws <see cref="MonValidationException"/> with the first broken rule's message when the
        /// value is not valid for the property.
        /// </summary>
        public static void Validate(object owner, string propertyName, object value)
        {
            var (property, rules) = GetRules(owner, propertyName);
            foreach (var rule in rules)
            {
                var error = rule.GetError(value, rule.FieldName ?? property.Name);
                if (error != null)
                    throw new MonValidationException(property, error);
            }
        }

        private static (PropertyInfo Property, MonValidationAttribute[] Rules) GetRules(object owner, string propertyName)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));
            return Cache.GetOrAdd((owner.GetType(), propertyName), key =>
            {
                // The most derived declaration wins when a property is hidden with 'new'.
                var property = key.Item1.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                   .Where(p => p.Name == key.Item2)
                                   .OrderByDescending(p => Depth(p.DeclaringType))
                                   .FirstOrDefault()
                               ?? throw new ArgumentException($"Type {key.Item1.Name} has no property {key.Item2}.", nameof(propertyName));
                var rules = Attribute.GetCustomAttributes(property, typeof(MonValidationAttribute), true).Cast<MonValidationAttribute>().ToArray();
                return (property, rules);
            });
        }

        private static int Depth(Type type)
        {
            int depth = 0;
            for (var t = type; t != null; t = t.BaseType)
                depth++;
            return depth;
        }
    }
}
