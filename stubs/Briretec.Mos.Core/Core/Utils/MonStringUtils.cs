// Stand-in for the maker's core library: text form of array values.
using System;
using System.Globalization;
using System.Linq;

namespace Briretec.Mos.Core.Utils
{
    /// <summary>
    /// Text form of array values, e.g. "[1;2;3]".
    /// </summary>
    public static class MonStringUtils
    {
        /// <summary>
        /// Joins the elements (invariant culture) with <paramref name="separator"/>, between the markers when
        /// <paramref name="useMarkers"/> is true: {1, 2} gives "[1;2]" or "1;2".
        /// </summary>
        public static string ArrayToString(Array array, bool useMarkers, string start, string end, string separator)
        {
            var items = array.Cast<object>().Select(x => Convert.ToString(x, CultureInfo.InvariantCulture));
            var text = string.Join(separator, items);
            return useMarkers ? start + text + end : text;
        }

        /// <summary>
        /// Reads "[a;b;c]" (or "a;b;c" without markers, which needs at least one separator) into a string
        /// array of the trimmed elements; the element type is left to the caller. "[]" gives an empty array.
        /// False for text that is not an array.
        /// </summary>
        public static bool TryParseArray(string text, out Array array, string start = "[", string end = "]", string separator = ";")
        {
            array = null;
            if (text == null)
                return false;
            var body = text.Trim();
            if (body.StartsWith(start) && body.EndsWith(end) && body.Length >= start.Length + end.Length)
                body = body.Substring(start.Length, body.Length - start.Length - end.Length);
            else if (!body.Contains(separator))
                return false;
            array = body.Trim().Length == 0
                ? Array.Empty<string>()
                : body.Split(separator).Select(x => x.Trim()).ToArray();
            return true;
        }
    }
}
