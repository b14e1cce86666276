// Stand-in for the maker's store library: connector channels.
using Briretec.Mos.Stores.DataConnectors.Addresses;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// A channel to a database through an ODBC driver, whose SQL syntax is set per database kind.
    /// </summary>
    public interface IMonOdbcChannel : IMonDatabaseChannel
    {
        /// <summary>Takes over the SQL syntax of a database kind (one undo step).</summary>
        void SetupDatabase(IMonExpressionDisplayOptions syntax);
    }
}
