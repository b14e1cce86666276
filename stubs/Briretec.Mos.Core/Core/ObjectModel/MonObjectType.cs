// Stand-in for the maker's core library: kinds of objects in the object model.
namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Kind of a tracked object (<see cref="IMonTrackingObject.ObjectType"/>). Paths name each step
    /// by kind and id; trees sort by the kind's weight (groups before items).
    /// </summary>
    public enum MonObjectType
    {
        Unknown,
        Context,
        DeviceManager,
        DeviceGroup,
        Device,
        SubDevice,
        TagManager,
        TagGroup,
        Tag,
        ScriptManager,
        Module,
        ExpressionGroup,
        Expression,
        StoreManager,
        StoreProvider,
        TimeSeriesManager,
        TimeSeriesGroup,
        TimeSeries,
        SecurityManager,
        Role,
        User,
        OpcUaManager,
        OpcUaAlias,
        Item
    }
}
