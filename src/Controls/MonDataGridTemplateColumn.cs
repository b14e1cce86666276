/*
 * A DataGridTemplateColumn that implements IMonDataGridColumn and carries a settable
 * MonColumnMonitoringBehavior.
 */
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;

namespace Briretec.Mos.Administrator.Controls {
    public class MonDataGridTemplateColumn : DataGridTemplateColumn, IMonDataGridColumn {
        public MonColumnMonitoringBehavior MonitoringBehavior { get; set; }
    }
}
