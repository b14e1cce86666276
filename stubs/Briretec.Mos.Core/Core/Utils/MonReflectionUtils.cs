// Stand-in for the maker's core library: reflection helpers.
using System;
using System.Linq;
using System.Reflection;

namespace Briretec.Mos.Core.Utils
{
    /// <summary>
    /// Reflection helpers.
    /// </summary>
    public static class MonReflectionUtils
    {
        /// <summary>
        /// Readable name of a type with its generic arguments, e.g. "List&lt;MonTag&gt;" (used as a clipboard key).
        /// </summary>
        public static string GetFriendlyTypeName(this Type type)
        {
            if (!type.IsGenericType)
                return type.Name;
            var name = type.Name.Substring(0, type.Name.IndexOf('`'));
            return $"{name}<{string.Join(",", type.GetGenericArguments().Select(GetFriendlyTypeName))}>";
        }

        /// <summary>
        /// Attribute <typeparamref name="TAttribute"/> of the named property of <paramref name="type"/>; when the
        /// property there does not carry it, the same property of the interfaces the type implements is searched.
        /// Null when none has it.
        /// </summary>
        public static TAttribute GetPropertyAttributeEx<TAttribute>(Type type, string propertyName, bool inherit)
            where TAttribute : Attribute
        {
            var owners = new[] { type }.Concat(type.GetInterfaces());
            foreach (var owner in owners)
            {
                var attribute = owner.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.Name == propertyName)
                    .Select(p => p.GetCustomAttribute<TAttribute>(inherit))
                    .FirstOrDefault(a => a != null);
                if (attribute != null)
                    return attribute;
            }
            return null;
        }
    }
}
