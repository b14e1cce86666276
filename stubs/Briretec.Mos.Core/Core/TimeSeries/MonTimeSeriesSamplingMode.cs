// Stand-in for the maker's store library: time series settings.
namespace Briretec.Mos.Core.TimeSeries
{
    /// <summary>
    /// How a time series samples its data source: not at all (every change), as discrete or as analog values.
    /// </summary>
    public enum MonTimeSeriesSamplingMode
    {
        None,
        Discrete,
        Analog
    }
}
