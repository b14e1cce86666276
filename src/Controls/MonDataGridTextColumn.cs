/*
 * A DataGridTextColumn that implements IMonDataGridColumn and carries a settable
 * MonColumnMonitoringBehavior.
 */
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;

namespace Briretec.Mos.Administrator.Controls {
    public class MonDataGridTextColumn : DataGridTextColumn, IMonDataGridColumn {
        public MonColumnMonitoringBehavior MonitoringBehavior { get; set; }
    }
}
