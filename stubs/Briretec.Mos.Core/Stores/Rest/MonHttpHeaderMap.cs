// Stand-in for the maker's store library: HTTP headers of a REST store.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Briretec.Mos.Stores.Rest
{
    /// <summary>
    /// HTTP headers sent with each request, by name (names compared case-insensitively). Text
    /// form: one "Name: value" line per header.
    /// </summary>
    public class MonHttpHeaderMap : Dictionary<string, string>
    {
        public MonHttpHeaderMap() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// The headers as "Name: value" lines; empty for null.
        /// </summary>
        public static string GetDisplayText(MonHttpHeaderMap map)
        {
            return map == null ? string.Empty : string.Join(Environment.NewLine, map.Select(x => x.Key + ": " + x.Value));
        }

        /// <summary>
        /// Reads "Name: value" lines; blank lines are skipped, a later line replaces an earlier
        /// one of the same name. Throws FormatException on a line without a name and a colon.
        /// </summary>
        public static MonHttpHeaderMap Parse(string text)
        {
            var result = new MonHttpHeaderMap();
            foreach (var raw in (text ?? string.Empty).Split('\n'))
            {
                var line = raw.Trim();
                if (line.Length == 0)
                {
                    continue;
                }

                var colon = line.IndexOf(':');
                if (colon <= 0)
                {
                    throw new FormatException($"Invalid HTTP header line \"{line}\": expected \"Name: value\".");
                }

                var name = line.Substring(0, colon).Trim();
                if (name.Any(c => char.IsWhiteSpace(c) || char.IsControl(c)))
                {
                    throw new FormatException($"Invalid HTTP header name \"{name}\".");
                }

                result[name] = line.Substring(colon + 1).Trim();
            }

            return result;
        }
    }
}
