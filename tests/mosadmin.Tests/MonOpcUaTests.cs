using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Avalonia.Headless.XUnit;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using ReactiveUI;
using Xunit;
using Xunit.Abstractions;

namespace Briretec.Mos.Administrator.Tests
{
    [Collection(MonServerCollection.NAME)]
    public class MonOpcUaTests
    {
        private readonly MonTestServer _server;
        private readonly ITestOutputHelper _out;

        public MonOpcUaTests(MonTestServer server, ITestOutputHelper output) { _server = server; _out = output; }

        [AvaloniaFact]
        public async Task Diag()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            await ((ReactiveCommand<MonModuleType, uint>)workspace.ShowDocumentCommand).Execute(MonModuleType.OpcUa);
            var pv = workspace.OpcUaDocument.PropertyViewer;
            foreach (var p in pv.Pages)
                _out.WriteLine($"{p.Title}: " + string.Join(", ", p.Editors.Select(e => e.GetType().Name)));
        }
    }
}
