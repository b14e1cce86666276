/*
 * One-way Avalonia converter that builds short display text for any value. Lists are written
 * recursively as "[a; b; ...]". Integers are shown as they are, other numbers with one to eleven
 * decimals, strings quoted and cut off at 100 characters, and DateTime in the round-trip "O"
 * format. Any other value uses ToString, and null stays null.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;
using Avalonia.Data.Converters;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Converters
{
    public class MonObjectToDisplayTextConverter : IValueConverter
    {
        private const int MaxDisplayArrayItemsFromStart = 100;
        private const int MaxDisplayStringLength = 100;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ToDisplayText(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public static string ToDisplayText(object value)
        {
            if (value is IList list)
            {
                var sb = new StringBuilder();

                // For example, a list of 150 items shows the first 100 and then "; ... " before
                // the closing bracket, while an empty list gives "[]".
                int n = Math.Min(MaxDisplayArrayItemsFromStart, list.Count);
                bool appendEclipse = list.Count > MaxDisplayArrayItemsFromStart;

                sb.Append("[");
                for (int i = 0; i < n; i++)
                {
                    if (i > 0)
                    {
                        sb.Append("; ");
                    }

                    // Nested lists recurse, so the 100-item cap applies separately at each level.
                    // A null item adds nothing between its separators.
                    string x = ToDisplayText(list[i]);
                    sb.Append(x);
                }

                if (appendEclipse)
                {
                    sb.Append("; ... ");
                }

                sb.Append("]");
                return sb.ToString();
            }
            else if (MonMosUtils.IsInteger(value))
            {
                return $"{value}";
            }
            else if (MonMosUtils.IsNumeric(value))
            {
                // The format forces at least one decimal, so 3.0 shows as "3.0" and 2.5 as "2.5".
                // The interpolation uses the current culture's decimal separator.
                return $"{value:0.0##########}";
            }
            else if (value is string strValue)
            {
                // A 120-character string keeps its first 100 characters plus "... ", and the whole
                // result is then wrapped in double quotes.
                string s = (strValue.Length <= MaxDisplayStringLength) ? strValue : (strValue.Substring(0, MaxDisplayStringLength) + "... ");
                return $"\"{s}\"";
            }
            else if (value is DateTime timeValue)
            {
                return timeValue.ToString("O");
            }
            else
            {
                if (value == null)
                {
                    return null;
                }
                else
                {
                    return value.ToString();
                }
            }
        }
    }
}
