// Stand-in for the maker's store library: text form of connector addresses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Briretec.Mos.Core.DataTypes;

namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// Text form shared by the connector addresses: "kind:main;option=value;...", e.g.
    /// "jsonpath:$.data.value;type=DOUBLE". A ';' or '\' inside a part is written as "\;" or "\\".
    /// </summary>
    public static class MonConnectorAddressText
    {
        /// <summary>
        /// Joins the kind, the main part and the options (in the given order).
        /// </summary>
        public static string Join(string kind, string main, IEnumerable<KeyValuePair<string, string>> options)
        {
            var sb = new StringBuilder(kind).Append(':').Append(Escape(main));
            foreach (var option in options)
                sb.Append(';').Append(option.Key).Append('=').Append(Escape(option.Value));
            return sb.ToString();
        }

        /// <summary>
        /// Splits a text made by <see cref="Join"/>; throws <see cref="FormatException"/> when it has no "kind:" head
        /// or an option without '='.
        /// </summary>
        public static (string Kind, string Main, List<KeyValuePair<string, string>> Options) Split(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                throw new FormatException("The address is empty.");
            var parts = SplitUnescaped(text.Trim());
            var colon = parts[0].IndexOf(':');
            if (colon <= 0)
                throw new FormatException($"\"{text}\" does not start with an address kind such as \"column:\" or \"jsonpath:\".");
            var options = new List<KeyValuePair<string, string>>();
            foreach (var part in parts.Skip(1))
            {
                var eq = part.IndexOf('=');
                if (eq <= 0)
                    throw new FormatException($"\"{part}\" is not an option of the form name=value.");
                options.Add(new KeyValuePair<string, string>(part[..eq].Trim().ToLowerInvariant(), Unescape(part[(eq + 1)..])));
            }
            return (parts[0][..colon].Trim().ToLowerInvariant(), Unescape(parts[0][(colon + 1)..]), options);
        }

        /// <summary>
        /// The data type named by the "type" option, or <paramref name="fallback"/> when there is none.
        /// </summary>
        public static MonDataType ReadDataType(IEnumerable<KeyValuePair<string, string>> options, MonDataType fallback)
        {
            var name = options.LastOrDefault(x => x.Key == "type").Value;
            if (name == null) return fallback;
            return MonDataType.TryParse(name.Trim(), out var type) ? type : throw new FormatException($"\"{name}\" is not a data type.");
        }

        /// <summary>
        /// The enum member named by an option, or <paramref name="fallback"/> when the option is missing.
        /// </summary>
        public static T ReadEnum<T>(IEnumerable<KeyValuePair<string, string>> options, string key, T fallback) where T : struct, Enum
        {
            var text = options.LastOrDefault(x => x.Key == key).Value;
            if (text == null) return fallback;
            return Enum.TryParse<T>(text.Trim(), true, out var value) && Enum.IsDefined(value)
                ? value
                : throw new FormatException($"\"{text}\" is not a valid {key}; use one of {string.Join(", ", Enum.GetNames<T>())}.");
        }

        private static string Escape(string value) => (value ?? string.Empty).Replace("\\", "\\\\").Replace(";", "\\;");

        private static string Unescape(string value)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length) i++;
                sb.Append(value[i]);
            }
            return sb.ToString();
        }

        /// <summary>Splits at ';' not preceded by the escape character (escapes are kept).</summary>
        private static List<string> SplitUnescaped(string text)
        {
            var parts = new List<string>();
            var start = 0;
            for (var i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\') { i++; continue; }
                if (text[i] != ';') continue;
                parts.Add(text[start..i]);
                start = i + 1;
            }
            parts.Add(text[start..]);
            return parts;
        }
    }
}
