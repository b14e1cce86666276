// Stand-in for the maker's store library: SQL syntax of connector expressions.
namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// The SQL syntaxes the ODBC setup offers (a new instance each time).
    /// </summary>
    public class MonMutableSyntaxOptions : MonExpressionDisplayOptions
    {
        /// <summary>MS Access / MS Excel drivers: [name], TRUE/FALSE, SELECT TOP n.</summary>
        public static MonMutableSyntaxOptions ExcelSyntax => new("[", "]", "TRUE", "FALSE", MonLimitLocation.AfterSelect);

        public static MonMutableSyntaxOptions PostgresSyntax => new("\"", "\"", "TRUE", "FALSE", MonLimitLocation.AfterOrderBy);

        /// <summary>SQLite: booleans are 1 and 0.</summary>
        public static MonMutableSyntaxOptions SqliteSyntax => new("\"", "\"", "1", "0", MonLimitLocation.AfterOrderBy);

        public MonMutableSyntaxOptions(string quoteOpen, string quoteClose, string trueLiteral, string falseLiteral, MonLimitLocation limitLocation)
            : base(quoteOpen, quoteClose, trueLiteral, falseLiteral, limitLocation)
        {
        }
    }
}
