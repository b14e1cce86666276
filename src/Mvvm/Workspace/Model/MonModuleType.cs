namespace Briretec.Mos.Administrator.Mvvm.Workspace.Model
{
    /// <summary>
    /// The modules of the administrative workspace; each one opens its own document.
    /// </summary>
    public enum MonModuleType
    {
        Unspecified,
        ServerManager,
        Devices,
        Tags,
        Stores,
        TimeSeries,
        OpcUa,
        Scripts,
        Users,
        Roles
    }
}
