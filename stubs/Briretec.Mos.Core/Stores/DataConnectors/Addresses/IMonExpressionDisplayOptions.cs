// Stand-in for the maker's store library: SQL syntax of connector expressions.
namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// How column names and values are written in the SQL of a database.
    /// </summary>
    public interface IMonExpressionDisplayOptions
    {
        /// <summary>Opening quote of an identifier, e.g. '"' or '['.</summary>
        string IdentifierQuoteOpen { get; }

        string IdentifierQuoteClose { get; }

        /// <summary>Literals of true and false, e.g. "TRUE"/"FALSE" or "1"/"0".</summary>
        string TrueLiteral { get; }

        string FalseLiteral { get; }

        /// <summary>Where the row limit goes in a query (SELECT TOP n or LIMIT n).</summary>
        MonLimitLocation LimitLocation { get; }
    }
}
