// Stand-in for the maker's core library: kinds of objects client access permissions apply to.
namespace Briretec.Mos.Core.Permissions
{
    /// <summary>
    /// Kind of object a set of <see cref="MonClientAccessPermissions"/> is edited for; decides which
    /// permissions are offered (see the [Category] of each permission).
    /// </summary>
    public enum MonClientAccessCategory
    {
        Security,
        Devices,
        Tags,
        TimeSeries,
        Stores,
        Scripts,
        TagGroupActions,
        TimeSeriesGroupActions,
        ExpressionGroupActions
    }
}
