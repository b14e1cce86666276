/*
 * Checks start and connection. At start the main window must be the connection manager, listing
 * the default saved connection. A successful connect must open the workspace on the server manager
 * document with the admin user loaded. A wrong password must raise a message box containing Login
 * failed. The last test answers both the message box and the workspace window through registered
 * handlers.
 */
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia.Headless.XUnit;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Briretec.Mos.Administrator.Mvvm.Connection.View;
using Briretec.Mos.Administrator.Mvvm.Connection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using ReactiveUI;
using Xunit;

namespace Briretec.Mos.Administrator.Tests
{
    /// <summary>
    /// J1 and J6: the program starts to its connection manager and connects through it.
    /// </summary>
    [Collection(MonServerCollection.NAME)]
    public class MonStartTests : IClassFixture<MonTestServer>
    {
        /// <summary>
        /// The server shared by the tests of this class through the class fixture.
        /// </summary>
        private readonly MonTestServer _server;

        public MonStartTests(MonTestServer server) => _server = server;

        [AvaloniaFact]
        public void Start_ShowsConnectionManagerWithSavedConnections()
        {
            // Reads the main window the test environment's application lifetime started with,
            // before any connection is made.
            var window = Assert.IsType<MonConnectionManagerWindow>(MonTestEnvironment.Lifetime.MainWindow);
            var viewModel = Assert.IsType<MonConnectionManagerViewModel>(window.DataContext);
            Assert.Contains(viewModel.Connections.SourceItems, x => x.Model.Name == MonConnectionFile.DEFAULT_CONNECTION_NAME);
        }

        [AvaloniaFact]
        public async Task Connect_OpensWorkspaceOnGeneralDocument()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);

            Assert.Equal(MonModuleType.ServerManager, ((IMonContextDocumentViewModel<object>)workspace.SelectedDocument).ModuleType);
            Assert.Contains(workspace.Model.SecurityManager.Users, x => x.ID.Text == "admin");
        }

        [AvaloniaFact]
        public async Task Connect_WrongPassword_ShowsErrorBox()
        {
            // A connection manager set up for the server, but with a wrong password.
            var viewModel = MonTestUtils.CreateManager(_server, "wrong");
            string error = null;
            using var box = MonInteractions.ShowMessageBox.RegisterHandler(x =>
            {
                error = x.Input.Message;
                x.SetOutput(MonMessageBoxResult.OK);
            });
            // Answers any workspace window request with 0, so a workspace opened despite the bad
            // password would not block the test.
            using var workspace = MonInteractions.ShowWorkspaceWindow.RegisterHandler(x => x.SetOutput(0));

            await MonTestUtils.Execute(viewModel.ConnectCommand);

            Assert.Contains("Login failed", error);
        }
    }
}
