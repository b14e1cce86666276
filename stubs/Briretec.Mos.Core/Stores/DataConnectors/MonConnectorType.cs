// Stand-in for the maker's store library: connectors.
namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// Kind of a connector; decides its capabilities (see MonConnectorCapabilities).
    /// </summary>
    public enum MonConnectorType
    {
        Odbc,
        Postgres,
        Rest,
        Influx2X,
        /// <summary>CSV files (columnar addresses are shown as "CSV").</summary>
        Csv
    }
}
