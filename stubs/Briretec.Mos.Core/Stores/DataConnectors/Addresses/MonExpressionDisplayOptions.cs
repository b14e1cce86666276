// Stand-in for the maker's store library: SQL syntax of connector expressions.
using System;
using System.Globalization;

namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// A fixed SQL syntax; <see cref="Default"/> is standard SQL (double-quoted names, TRUE/FALSE, LIMIT).
    /// Also writes names and values in that syntax.
    /// </summary>
    public class MonExpressionDisplayOptions : IMonExpressionDisplayOptions
    {
        public static readonly MonExpressionDisplayOptions Default = new("\"", "\"", "TRUE", "FALSE", MonLimitLocation.AfterOrderBy);

        public MonExpressionDisplayOptions(string quoteOpen, string quoteClose, string trueLiteral, string falseLiteral, MonLimitLocation limitLocation)
        {
            IdentifierQuoteOpen = quoteOpen;
            IdentifierQuoteClose = quoteClose;
            TrueLiteral = trueLiteral;
            FalseLiteral = falseLiteral;
            LimitLocation = limitLocation;
        }

        public string IdentifierQuoteOpen { get; }

        public string IdentifierQuoteClose { get; }

        public string TrueLiteral { get; }

        public string FalseLiteral { get; }

        public MonLimitLocation LimitLocation { get; }

        /// <summary>A column name quoted in the syntax (a closing quote inside is doubled).</summary>
        public static string QuoteIdentifier(IMonExpressionDisplayOptions options, string name) =>
            options.IdentifierQuoteOpen + (name ?? string.Empty).Replace(options.IdentifierQuoteClose, options.IdentifierQuoteClose + options.IdentifierQuoteClose) + options.IdentifierQuoteClose;

        /// <summary>A value written as a SQL literal of its type.</summary>
        public static string FormatLiteral(IMonExpressionDisplayOptions options, object value, MonExpressionValueType type) => type switch
        {
            MonExpressionValueType.Text => "'" + Convert.ToString(value, CultureInfo.InvariantCulture)?.Replace("'", "''") + "'",
            MonExpressionValueType.Boolean => Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? options.TrueLiteral : options.FalseLiteral,
            _ => Convert.ToString(value, CultureInfo.InvariantCulture)
        };
    }
}
