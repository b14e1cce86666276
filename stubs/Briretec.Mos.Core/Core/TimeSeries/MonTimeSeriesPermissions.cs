// Stand-in for the maker's store library: role permissions on time series.
namespace Briretec.Mos.Core.TimeSeries
{
    /// <summary>
    /// Configuration rights of a role on time series (flags; the role editor shows one checkbox per bit).
    /// </summary>
    [System.Flags]
    public enum MonTimeSeriesPermissions : long
    {
        None = 0,
        Create = 1,
        Delete = 2,
        Modify = 4,
        All = -1
    }
}
