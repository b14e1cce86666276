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
using ReactiveUI;
using Xunit;

namespace Briretec.Mos.Administrator.Tests
{
    /// <summary>
    /// J1 and J6: the program starts to its connection manager and connects through it.
    /// </summary>
    [Collection(MonServerCollection.NAME)]
    public class MonStartTests
    {
        private readonly MonTestServer _server;

        public MonStartTests(MonTestServer server) => _server = server;

        [AvaloniaFact]
        public void Start_ShowsConnectionManagerWithSavedConnections()
        {
            var window = Assert.IsType<MonConnectionManagerWindow>(MonTestEnvironment.Lifetime.MainWindow);
            var viewModel = Assert.IsType<MonConnectionManagerViewModel>(window.DataContext);
            Assert.Contains(viewModel.Connections.SourceItems, x => x.Model.Name == MonConnectionFile.DEFAULT_CONNECTION_NAME);
        }

        [AvaloniaFact]
        public async Task Connect_OpensWorkspaceWithConnectedClient()
        {
            var (viewModel, connection) = CreateManager("admin");
            MonAdminClient shown = null;
            using var handler = MonInteractions.ShowWorkspaceWindow.RegisterHandler(x =>
            {
                shown = x.Input;
                x.SetOutput(0);
            });

            await Execute(viewModel.ConnectCommand);

            Assert.NotNull(shown);
            Assert.NotNull(shown.SecurityManager.Users.FirstOrDefault(x => x.ID.Text == "admin"));
        }

        [AvaloniaFact]
        public async Task Connect_WrongPassword_ShowsErrorBox()
        {
            var (viewModel, _) = CreateManager("wrong");
            string error = null;
            using var box = MonInteractions.ShowMessageBox.RegisterHandler(x =>
            {
                error = x.Input.Message;
                x.SetOutput(MonMessageBoxResult.OK);
            });
            using var workspace = MonInteractions.ShowWorkspaceWindow.RegisterHandler(x => x.SetOutput(0));

            await Execute(viewModel.ConnectCommand);

            Assert.Contains("Login failed", error);
        }

        /// <summary>
        /// A connection manager as App builds it, with the saved default connection pointed at the
        /// test server and selected.
        /// </summary>
        internal (MonConnectionManagerViewModel, MonManagerConnectionData) CreateManager(string password)
        {
            var viewModel = new MonConnectionManagerViewModel();
            viewModel.Initialize(MonConnectionFile.CreateNewOrLoad());
            var item = viewModel.Connections.SourceItems.First();
            item.Model.Port = _server.Port;
            item.Model.Password = password;
            viewModel.Connections.SelectedItems.Clear();
            viewModel.Connections.SelectedItems.Add(item);
            return (viewModel, item.Model);
        }

        internal static async Task Execute(ICommand command)
        {
            Assert.True(command.CanExecute(null));
            await ((ReactiveCommand<Unit, Unit>)command).Execute();
        }
    }
}
