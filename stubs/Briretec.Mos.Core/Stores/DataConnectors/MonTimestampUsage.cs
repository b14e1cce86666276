// Stand-in for the maker's store library: connector requesters.
namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// Where the timestamp of a read value comes from.
    /// </summary>
    public enum MonTimestampUsage
    {
        FieldValue,
        CurrentTime
    }
}
