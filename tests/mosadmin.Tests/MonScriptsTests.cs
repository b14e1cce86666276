using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Avalonia.Headless.XUnit;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Editor.ViewModel;
using Briretec.Mos.Administrator.Mvvm.GroupAction.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Core.GroupActions;
using ReactiveUI;
using Xunit;

namespace Briretec.Mos.Administrator.Tests
{
    /// <summary>
    /// J40-J44: the Scripts document (expressions, triggers, arguments, modules, CSV, group action, Go Online).
    /// </summary>
    [Collection(MonServerCollection.NAME)]
    public class MonScriptsTests
    {
        private readonly MonTestServer _server;

        public MonScriptsTests(MonTestServer server) => _server = server;

        /// <summary>Opens the Scripts document and selects the root "Expressions", as a click on it does.</summary>
        private async Task<(MonScriptsDocumentViewModel, MonRootExpressionGroupItemViewModel)> OpenScriptsAsync()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            ((ReactiveCommand<MonModuleType, uint>)workspace.ShowDocumentCommand).Execute(MonModuleType.Scripts).Subscribe(_ => { });
            var scripts = workspace.ScriptsDocument;
            var root = (MonRootExpressionGroupItemViewModel)scripts.ExpressionsDocument.ObjectTree.Items.First();
            root.IsSelected = true;
            scripts.ExpressionsDocument.ObjectTree.SelectItem(root);
            return (scripts, root);
        }

        private static Task Run(System.Windows.Input.ICommand command, object parameter = null) =>
            ((ReactiveCommand<object, Unit>)command).Execute(parameter).ToTask();

        [AvaloniaFact]
        public async Task GroupAction_Probe()
        {
            var (scripts, root) = await OpenScriptsAsync();
            await Run(root.Collection.CreateItemCommand);
            IMonEditorTemplateViewModel shown = null;
            using var h = MonInteractions.ShowEditorTemplateWindow.RegisterHandler(ctx => { shown = ctx.Input.ViewModel; ctx.SetOutput(MonEditorDialogResult.Cancel); });
            await ((ReactiveCommand<Unit, Unit>)root.GroupActionCommand).Execute();
            Assert.NotNull(shown);
        }

        [AvaloniaFact]
        public async Task GoOnline_Probe()
        {
            var (scripts, root) = await OpenScriptsAsync();
            await Run(root.Collection.CreateItemCommand);
            var doc = scripts.ExpressionsDocument;
            var row = (MonExpressionItemViewModel)root.Collection.SourceItems.First();
            doc.AddMonitoringElement(row);
            await ((ReactiveCommand<Unit, Unit>)doc.MonitoringCommand).Execute();
            await Task.Delay(2000);
            var task = (Task)typeof(Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel.MonMonitoringDocumentViewModel<MonExpressionGroupTreeViewModel, Briretec.Mos.Core.Scripts.MonScriptManager>).GetField("_monitoringTask", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(doc);
            Assert.True(task.Exception == null, task.Exception?.ToString());
            Assert.Equal(default, row.ActualStatus);
        }
    }
}
