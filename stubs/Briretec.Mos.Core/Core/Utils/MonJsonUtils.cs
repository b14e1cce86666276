// Stand-in for the maker's core library: the JSON settings shared by the programs.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Briretec.Mos.Core.Utils
{
    /// <summary>
    /// JSON (Newtonsoft) settings shared by the programs.
    /// </summary>
    public static class MonJsonUtils
    {
        /// <summary>
        /// New settings (callers may change their copy): every object carries its type name ("$type"), so a
        /// serialize/deserialize round trip keeps the concrete types even through an untyped call; type names are read only for the program's own assemblies and the base library.
        /// </summary>
        public static JsonSerializerSettings CreateDefaultSettings() => new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Objects,
            TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
            SerializationBinder = KnownTypesBinder.Instance
        };

        /// <summary>
        /// Refuses type names of assemblies other than the program's own (Briretec.*, mosadmin) and the base library,
        /// so a JSON file cannot make arbitrary types be created.
        /// </summary>
        private sealed class KnownTypesBinder : DefaultSerializationBinder
        {
            public static readonly KnownTypesBinder Instance = new KnownTypesBinder();

            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = base.BindToType(assemblyName, typeName);
                if (!IsKnown(type))
                    throw new JsonSerializationException($"Type '{typeName}' is not allowed in this JSON.");
                return type;
            }

            private static bool IsKnown(Type type)
            {
                if (type.IsArray) return IsKnown(type.GetElementType());
                var assembly = type.Assembly.GetName().Name;
                bool known = assembly.StartsWith("Briretec.", StringComparison.Ordinal) || assembly == "mosadmin"
                             || type.Assembly == typeof(object).Assembly || assembly == "System.Collections"
                             || assembly == "System.ObjectModel";
                return known && (!type.IsGenericType || Array.TrueForAll(type.GetGenericArguments(), IsKnown));
            }
        }
    }
}
