using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia.Headless.XUnit;
using Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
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

        private async Task<MonScriptsDocumentViewModel> OpenScriptsAsync()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            ((ReactiveCommand<MonModuleType, uint>)workspace.ShowDocumentCommand).Execute(MonModuleType.Scripts).Subscribe(_ => { });
            return workspace.ScriptsDocument;
        }

        [AvaloniaFact]
        public async Task Expressions_NewExpression()
        {
            var scripts = await OpenScriptsAsync();
            var expressions = scripts.ExpressionsDocument;
            var root = expressions.ObjectTree.Items.First();
            expressions.ObjectTree.SelectItem(root);
            var node = (MonRootExpressionGroupItemViewModel)root;
            System.Console.WriteLine($"cur={expressions.ObjectTree.CurrentItem} coll={node.Collection} edit={node.Collection?.IsEditable}");
            await ((ReactiveCommand<object, Unit>)node.Collection.CreateItemCommand).Execute(null);
            Assert.Single(scripts.Model.Expressions);
        }
    }
}
