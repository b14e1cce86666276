using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Briretec.Mos.Administrator.Mvvm.Connection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.View;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using ReactiveUI;
using Xunit;

namespace Briretec.Mos.Administrator.Tests
{
    /// <summary>
    /// Drives the program the way a user does: the connection manager, its Connect command and the
    /// workspace window it opens.
    /// </summary>
    public static class MonTestUtils
    {
        /// <summary>
        /// A connection manager as App builds it, with the saved default connection pointed at the
        /// test server and selected.
        /// </summary>
        public static MonConnectionManagerViewModel CreateManager(MonTestServer server, string password = "admin")
        {
            var viewModel = new MonConnectionManagerViewModel();
            viewModel.Initialize(MonConnectionFile.CreateNewOrLoad());
            var item = viewModel.Connections.SourceItems.First();
            item.Model.Port = server.Port;
            item.Model.Password = password;
            viewModel.Connections.SelectedItems.Clear();
            viewModel.Connections.SelectedItems.Add(item);
            return viewModel;
        }

        /// <summary>Runs a command of the view models (all are ReactiveCommand&lt;Unit, Unit&gt;).</summary>
        public static async Task Execute(ICommand command)
        {
            Assert.True(command.CanExecute(null));
            await ((ReactiveCommand<Unit, Unit>)command).Execute();
        }

        /// <summary>
        /// Connects through the connection manager; the started App's manager window opens the
        /// workspace window, whose view model is returned (the Connect command runs on until the
        /// workspace is closed).
        /// </summary>
        public static async Task<MonWorkspaceViewModel> OpenWorkspaceAsync(MonTestServer server)
        {
            MonWorkspaceWindow window = null;
            using var opened = Window.WindowOpenedEvent.AddClassHandler<MonWorkspaceWindow>((x, _) => window = x);
            var manager = CreateManager(server);
            var connect = Execute(manager.ConnectCommand);
            for (int i = 0; i < 1200; i++)
            {
                if (window?.DataContext is MonWorkspaceViewModel workspace)
                    return workspace;
                Assert.False(connect.IsFaulted, connect.Exception?.ToString());
                await Task.Delay(50);
            }
            throw new Xunit.Sdk.XunitException("The workspace window did not open.");
        }
    }
}
