using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;

namespace Briretec.Mos.Administrator.Controls {
    /// <summary>
    /// A data grid column that says whether it shows while the document is monitoring.
    /// </summary>
    public interface IMonDataGridColumn {
        MonColumnMonitoringBehavior MonitoringBehavior { get; set; }
    }
}
