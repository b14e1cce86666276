namespace Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel
{
    /// <summary>
    /// What a grid column does when monitoring starts: nothing, hide or show.
    /// </summary>
    public enum MonColumnMonitoringBehavior
    {
        Nothing,
        Hide,
        Show,
    }
}
