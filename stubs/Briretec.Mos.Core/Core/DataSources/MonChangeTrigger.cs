// Stand-in for the maker's core library: what counts as a change of a data source's value.
namespace Briretec.Mos.Core.DataSources
{
    /// <summary>
    /// Which changes of a value are reported to subscribers.
    /// </summary>
    public enum MonChangeTrigger
    {
        /// <summary>A change of the status or the value.</summary>
        StatusValue = 0,
        /// <summary>A change of the status, the value or the time stamp.</summary>
        StatusValueTimestamp = 1
    }
}
