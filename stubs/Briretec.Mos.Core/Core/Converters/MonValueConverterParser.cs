// Stand-in for the maker's core library: value converters of tags and time series.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Briretec.Mos.Core.Converters.BooleanInversion;
using Briretec.Mos.Core.Converters.Divider;
using Briretec.Mos.Core.Converters.Scaling;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Converters
{
    /// <summary>
    /// Reads the converter text the property viewer and CSV files show: "Divide(10)",
    /// "LinearScale(0, 100, 0, 1000)" (raw low, raw high, scaled low, scaled high) or "Not".
    /// Names ignore case; "Div", "Scale" and "LogicalNot" are accepted too; numbers use '.' decimals.
    /// </summary>
    public static class MonValueConverterParser
    {
        private static readonly Regex Pattern = new Regex(@"^\s*([A-Za-z]+)\s*(?:\((.*)\))?\s*$");

        /// <summary>
        /// Returns a new converter for the text; throws <see cref="FormatException"/> for text it cannot read.
        /// </summary>
        public static IMonValueConverterPrototype Parse(string text, MonPrototypeSettings settings)
        {
            Match match = Pattern.Match(text ?? string.Empty);
            if (!match.Success)
            {
                throw new FormatException($"'{text}' is not a converter.");
            }
            string name = match.Groups[1].Value.ToLowerInvariant();
            double[] args = match.Groups[2].Success && match.Groups[2].Value.Trim().Length > 0
                ? match.Groups[2].Value.Split(',', ';').Select(ParseNumber).ToArray()
                : Array.Empty<double>();

            switch (name)
            {
                case "divide":
                case "div":
                    CheckCount(text, args, 1);
                    return new MonDivideValueConverterPrototype(settings) { Divider = args[0] };
                case "linearscale":
                case "scale":
                    CheckCount(text, args, 4);
                    return new MonLinearScaleValueConverterPrototype(settings)
                    {
                        RawLow = args[0],
                        RawHight = args[1],
                        ScaledLow = args[2],
                        ScaledHight = args[3]
                    };
                case "not":
                case "logicalnot":
                    CheckCount(text, args, 0);
                    return new MonLogicalNotValueConverterPrototype(settings);
                default:
                    throw new FormatException($"Unknown converter '{match.Groups[1].Value}'. Use Divide(x), LinearScale(rawLow, rawHigh, scaledLow, scaledHigh) or Not.");
            }
        }

        private static double ParseNumber(string text)
        {
            if (!double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
            {
                throw new FormatException($"'{text.Trim()}' is not a number.");
            }
            return value;
        }

        private static void CheckCount(string text, double[] args, int count)
        {
            if (args.Length != count)
            {
                throw new FormatException($"'{text}' needs {count} number(s).");
            }
        }
    }
}
