// Stand-in for the maker's store library: time series settings.
namespace Briretec.Mos.Core.TimeSeries
{
    /// <summary>
    /// How the deadband of a time series is measured.
    /// </summary>
    public enum MonDeadbandMode
    {
        None,
        Absolute,
        Percentage
    }
}
