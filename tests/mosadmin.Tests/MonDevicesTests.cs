using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Avalonia.Headless.XUnit;
using Briretec.Mos.Administrator.Mvvm.Devices.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Xunit;
using Xunit.Abstractions;

namespace Briretec.Mos.Administrator.Tests
{
    [Collection(MonServerCollection.NAME)]
    public class MonDevicesTests
    {
        private readonly MonTestServer _server;
        private readonly ITestOutputHelper _out;

        public MonDevicesTests(MonTestServer server, ITestOutputHelper output) { _server = server; _out = output; }

        [AvaloniaFact]
        public async Task Diag()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            await ((ReactiveUI.ReactiveCommand<MonModuleType, uint>)workspace.ShowDocumentCommand).Execute(MonModuleType.Devices);
            var doc = workspace.DevicesDocument;
            var root = doc.ObjectTree.Items.First();
            doc.ObjectTree.SelectItem(root);
            foreach (var t in new[] { typeof(Briretec.Mos.Devices.IEC60870.CS104.MonIEC104PrimaryDevice) })
            {
                await ((ReactiveUI.ReactiveCommand<object, System.Reactive.Unit>)root.CreateTreeItemCommand).Execute(t);
            }
            var dev = root.Items.Last();
            doc.ObjectTree.SelectItem(dev);
            var pv = doc.PropertyViewer;
            _out.WriteLine($"{pv.Title} {pv.CurrentType} {pv.Pages?.Count}");
            foreach (var p in pv.Pages)
                _out.WriteLine($"  {p.Title} rowsH={string.Join(" ", p.Rows.Select(r => r.Height))} editors={p.Editors?.Count} rows={p.Rows?.Count} cols={p.Columns?.Count} sub={p.SubPages?.Count} " + string.Join(",", p.Editors?.Select(e => e.GetType().Name) ?? new string[0]));
            var w = new Avalonia.Controls.Window { Width = 1000, Height = 800, Content = new Briretec.Mos.Administrator.Mvvm.PropertyViewer.View.MonFullViewerControl { PropertyViewer = pv } };
            w.Show();
            await Task.Delay(300);
            var tc = Avalonia.VisualTree.VisualExtensions.GetVisualDescendants(w).OfType<Avalonia.Controls.TabControl>().First();
            tc.SelectedIndex = 1;
            await Task.Delay(300);
            Avalonia.Threading.Dispatcher.UIThread.RunJobs();
            foreach (var v in Avalonia.VisualTree.VisualExtensions.GetVisualDescendants(tc))
                if (v is Avalonia.Controls.Control c) _out.WriteLine($"{new string(' ', Avalonia.VisualTree.VisualExtensions.GetVisualAncestors(v).Count())}{c.GetType().Name} {c.Bounds} vis={c.IsVisible} dc={c.DataContext?.GetType().Name} {(c.DataContext as Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel.MonPropertyPageViewModel)?.Title}");
        }
    }
}
