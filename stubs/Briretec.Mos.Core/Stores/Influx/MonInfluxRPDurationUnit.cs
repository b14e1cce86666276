// Stand-in for the maker's store library: InfluxDB store.
namespace Briretec.Mos.Stores.Influx
{
    /// <summary>
    /// Unit of the retention policy duration of an InfluxDB store.
    /// </summary>
    public enum MonInfluxRPDurationUnit
    {
        Days,
        Hours
    }
}
