/*
 * Runs UI tests of the connection manager and workspace against the server process that the class
 * fixture starts. Dialogs never appear: each test registers handlers on MonInteractions that
 * record the message shown and set the answer a user would give, and it disposes them when it
 * leaves the using scope. Commands are awaited through Run, which waits until the command can
 * execute. Saved connections are checked by reloading the connection file from disk. Because the
 * collection disables parallel runs and the fixture is per class, all tests here share one server
 * and its stored configuration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using Briretec.Mos.Administrator.Mvvm.About.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Briretec.Mos.Administrator.Mvvm.Connection.View;
using Briretec.Mos.Administrator.Mvvm.Connection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.View;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Certificates;
using ReactiveUI;
using Xunit;

namespace Briretec.Mos.Administrator.Tests
{
    /// <summary>
    /// J2-J17: connections, the server certificate prompt and the workspace with its menus.
    /// </summary>
    [Collection(MonServerCollection.NAME)]
    public class MonWorkspaceTests : IClassFixture<MonTestServer>
    {
        /// <summary>
        /// One server per test class, so a role synced by one test is still there for later tests
        /// in this class.
        /// </summary>
        private readonly MonTestServer _server;

        public MonWorkspaceTests(MonTestServer server) => _server = server;

        /// <summary>
        /// Waits for CanExecute, then casts to ReactiveCommand&lt;TIn, TOut&gt;, so the type
        /// arguments must match the command's declared types exactly (ShowDocumentCommand takes
        /// MonModuleType and returns uint), or the cast throws. ToTask completes when the command's
        /// observable finishes.
        /// </summary>
        private static async Task Run<TIn, TOut>(ICommand command, TIn parameter)
        {
            await WaitFor(() => command.CanExecute(parameter));
            await ((ReactiveCommand<TIn, TOut>)command).Execute(parameter).ToTask();
        }

        /// <summary>
        /// Shorthand for the commands that take and return Unit.
        /// </summary>
        private static Task Run(ICommand command) => Run<Unit, Unit>(command, Unit.Default);

        /// <summary>
        /// Answers every message box shown while the returned handle lives. ReactiveUI tries the
        /// most recently registered handler first, so a handler registered inside a test takes
        /// precedence over older ones.
        /// </summary>
        private static IDisposable AnswerBoxes(List<string> messages, MonMessageBoxResult result = MonMessageBoxResult.OK) =>
            MonInteractions.ShowMessageBox.RegisterHandler(x =>
            {
                messages.Add(x.Input.Message);
                x.SetOutput(result);
            });

        /// <summary>
        /// Applies the edit to the model handed to the edit window and answers true for OK or false
        /// for Cancel.
        /// </summary>
        private static IDisposable AnswerEdit(Action<MonManagerConnectionData> edit, bool ok) =>
            MonInteractions.ShowEditConnectionWindow.RegisterHandler(x =>
            {
                edit(x.Input.Model);
                x.SetOutput(ok);
            });

        /// <summary>
        /// Loads the file again, so asserts see what was written to disk and not the manager's
        /// in-memory list.
        /// </summary>
        private static MonManagerConnectionData[] Saved() => MonConnectionFile.CreateNewOrLoad().Connections;

        /// <summary>
        /// Checks up to 200 times, 50 ms apart (about 10 s). The final assert evaluates the
        /// condition once more, so the wait fails only if the condition is still false after the
        /// last try.
        /// </summary>
        private static async Task WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        [AvaloniaFact]
        public async Task NewAndDeleteConnection_SavedToFile()
        {
            var manager = MonTestUtils.CreateManager(_server);
            string name = "new-" + Guid.NewGuid().ToString("N");
            using (AnswerEdit(x =>
                   {
                       // An empty name must raise a validation error, and a valid one must clear
                       // it, before the dialog reports OK.
                       x.Name = "";
                       Assert.True(x.HasErrors);
                       x.Name = name;
                       Assert.False(x.HasErrors);
                   }, true))
                await Run<object, Unit>(manager.Connections.CreateItemCommand, null);
            Assert.Contains(Saved(), x => x.Name == name);
            Assert.Equal(name, manager.Connections.SelectedItems.Single().Model.Name);

            var messages = new List<string>();
            // Answering No keeps the connection. Both prompts go into the same list, so the check
            // at the end covers each one.
            using (AnswerBoxes(messages, MonMessageBoxResult.No))
                await Run(manager.Connections.DeleteItemsCommand);
            Assert.Contains(Saved(), x => x.Name == name);
            using (AnswerBoxes(messages, MonMessageBoxResult.Yes))
                await Run(manager.Connections.DeleteItemsCommand);
            Assert.DoesNotContain(Saved(), x => x.Name == name);
            Assert.All(messages, x => Assert.Contains(name, x));
        }

        [AvaloniaFact]
        public async Task EditConnection_CancelKeepsOkSaves()
        {
            var manager = MonTestUtils.CreateManager(_server);
            var data = manager.Connections.SelectedItems.Single().Model;

            // A Cancel leaves the selected model's port unchanged even though the dialog set it to
            // 1.
            using (AnswerEdit(x => x.Port = 1, false))
                await Run(manager.Connections.EditConnectionCommand);
            Assert.Equal(_server.Port, data.Port);

            using (AnswerEdit(x => x.Timeout = 14000, true))
                await Run(manager.Connections.EditConnectionCommand);
            // The file entry is found by Guid, because names are not unique across tests.
            Assert.Equal(14000, Saved().Single(x => x.Guid == data.Guid).Timeout);
        }

        [AvaloniaFact]
        public async Task TestConnection_ShowsSuccessOrFailure()
        {
            var messages = new List<string>();
            using var box = AnswerBoxes(messages);
            // The three cases are the right password, a wrong password and port 1, where no server
            // is expected. The messages arrive in loop order, so index 0 belongs to the first
            // case.
            foreach (var (password, port) in new[] { ("admin", _server.Port), ("wrong", _server.Port), ("admin", 1) })
            {
                // A fresh settings view model for each case, so no case sees the previous one's
                // data.
                var viewModel = new MonEditConnectionSettingsViewModel();
                var data = _server.CreateConnection(password);
                data.Port = port;
                viewModel.Initialize(data);
                await Run(viewModel.TestConnectionCommand);
            }

            Assert.Contains("successfully", messages[0]);
            Assert.Contains("Login failed", messages[1]);
            Assert.Contains("cannot be reached", messages[2]);
        }

        /// <summary>
        /// The server's name instead of localhost: No refuses, Yes (given after the client's timeout,
        /// as a user reading the certificate does) trusts and connects; a trusted one is not asked for.
        /// </summary>
        [AvaloniaFact]
        public async Task Connect_ByHostName_AsksForCertificate()
        {
            var manager = MonTestUtils.CreateManager(_server);
            string host = Dns.GetHostName();
            using (AnswerEdit(x =>
                   {
                       x.Name = "host-" + Guid.NewGuid().ToString("N");
                       x.Host = host;
                       x.Port = _server.Port;
                       // A 4000 ms timeout, shorter than the 5000 ms the Yes answer below waits.
                       x.Timeout = 4000;
                   }, true))
                await Run<object, Unit>(manager.Connections.CreateItemCommand, null);

            var messages = new List<string>();
            var answer = MonMessageBoxResult.No;
            // When the box shows a first button, the handler clicks it before answering. For Yes
            // it then waits 5 s, longer than the client's timeout, before setting the output.
            using var box = MonInteractions.ShowMessageBox.RegisterHandler(async x =>
            {
                messages.Add(x.Input.Message);
                if (x.Input.Button1Visibility)
                {
                    x.Input.Button1ClickCommand.Execute(null);
                    if (answer == MonMessageBoxResult.Yes)
                        await Task.Delay(5000);
                }
                x.SetOutput(answer);
            });
            int opened = 0;
            // Counts workspace openings instead of showing a window; the output 0 ends the
            // interaction at once.
            using var workspace = MonInteractions.ShowWorkspaceWindow.RegisterHandler(x =>
            {
                opened++;
                x.SetOutput(0);
            });

            await Run(manager.ConnectCommand);
            // With No, the certificate details (a Subject line) must have been shown, and
            // rejection is the last message. No workspace opens.
            Assert.Contains(messages, x => x.Contains("Subject: CN="));
            Assert.Equal("The server certificate was rejected", messages.Last());
            Assert.Equal(0, opened);

            answer = MonMessageBoxResult.Yes;
            await Run(manager.ConnectCommand);
            // With Yes, the workspace opens once. Single requires exactly one stored .der file in
            // the trusted folder.
            Assert.Equal(1, opened);
            string der = Directory.GetFiles(MonAdminUtils.TrustedCertificatesFolderPath, "*.der").Single();

            // Validates the stored certificate directly on a new client. It must be accepted
            // without adding any message box.
            int count = messages.Count;
            var client = new MonAdminClient(() => "trusted");
            manager.Connections.SelectedItems.Single().Model.FillClient(client);
            var args = new MonCertificateValidationEventArgs(X509CertificateLoader.LoadCertificateFromFile(der));
            await manager.ServerCertificateValidating(client, args);
            Assert.True(args.Accept);
            Assert.Equal(count, messages.Count);
        }

        /// <summary>
        /// The manager's grid follows a selection made by the view model (a new or remembered connection).
        /// </summary>
        [AvaloniaFact]
        public void ConnectionSelection_ShownInGrid()
        {
            var window = (MonConnectionManagerWindow)MonTestEnvironment.Lifetime.MainWindow;
            // Showing the window builds its visual tree; only then can the DataGrid be found among
            // the descendants.
            window.Show();
            var connections = ((MonConnectionManagerViewModel)window.DataContext).Connections;
            var grid = window.GetVisualDescendants().OfType<DataGrid>().Single();

            // The selection comes from the view model, and the grid's own SelectedItem must follow
            // it.
            connections.SelectItem(connections.SourceItems.Last());

            Assert.Same(connections.SourceItems.Last(), grid.SelectedItem);
        }

        [AvaloniaFact]
        public async Task Modules_OpenAndReselectTheirDocuments()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            // For example, with port 5001 the title ends in " - localhost (localhost:5001)".
            Assert.Equal($"{MonBrandingUtils.FULL_APPLICATION_NAME} - localhost (localhost:{_server.Port})", workspace.Title);

            // Each module is shown twice. The second pass must reselect the existing document,
            // which is why the count below equals the number of modules.
            foreach (var module in MonWorkspaceViewModel.ModuleTypes.Concat(MonWorkspaceViewModel.ModuleTypes))
            {
                await Run<MonModuleType, uint>(workspace.ShowDocumentCommand, module);
                Assert.Equal(module, ((IMonContextDocumentViewModel<object>)workspace.SelectedDocument).ModuleType);
                Assert.Equal(module, workspace.Modules.Single(x => x.IsSelected).Model);
            }

            Assert.Equal(MonWorkspaceViewModel.ModuleTypes.Length, workspace.Documents.Count);
        }

        /// <summary>J9 and J17: a synced role survives a reconnect; busy message and status follow the sync.</summary>
        [AvaloniaFact]
        public async Task Sync_ChangeSurvivesReconnect()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            await Run<MonModuleType, uint>(workspace.ShowDocumentCommand, MonModuleType.Roles);
            await Run<object, Unit>(workspace.RolesDocument.Collection.CreateItemCommand, null);
            string role = workspace.RolesDocument.Collection.SelectedItems.Single().Model.ID.Text;
            var busy = new List<string>();
            // Records BusyMessage each time IsBusy turns true.
            using var watch = workspace.WhenAnyValue(x => x.IsBusy).Where(x => x).Subscribe(_ => busy.Add(workspace.BusyMessage));

            await Run(workspace.SyncCommand);
            // The sync can still be running when the command returns, so the status is checked
            // only after IsBusy drops.
            await WaitFor(() => !workspace.IsBusy);

            Assert.Contains("Synchronizing...", busy);
            Assert.Equal("Ready", workspace.StatusBar.CurrentStatusMessage);
            // A second workspace connects anew and loads from the server, so finding the role
            // proves it was stored there.
            var again = await MonTestUtils.OpenWorkspaceAsync(_server);
            Assert.Contains(again.Model.SecurityManager.Roles, x => x.ID.Text == role);
        }

        [AvaloniaFact]
        public async Task Sync_RejectedOrFailed_ShowsErrorBox()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            // With no enabled user, the sync is refused with an error box.
            foreach (var user in workspace.Model.SecurityManager.Users)
                user.IsEnabled = false;
            var messages = new List<string>();
            using var box = AnswerBoxes(messages);

            await Run(workspace.SyncCommand);
            Assert.Contains(messages, x => x.Contains("at least one enabled user"));

            // Port 1 makes the server unreachable. The error box can arrive after the command
            // returns, hence the wait.
            workspace.Model.Port = 1;
            await Run(workspace.SyncCommand);
            await WaitFor(() => messages.Any(x => x.Contains("cannot be reached")));
            Assert.StartsWith("Error", workspace.StatusBar.CurrentStatusMessage);
        }

        [AvaloniaFact]
        public async Task UndoRedo_ReverseAndRepeatAnEdit()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            await Run<MonModuleType, uint>(workspace.ShowDocumentCommand, MonModuleType.Roles);
            var roles = workspace.RolesDocument.Collection;
            await Run<object, Unit>(roles.CreateItemCommand, null);
            string role = roles.SelectedItems.Single().Model.ID.Text;
            // The label of the newest undo entry, which must move to the redo stack.
            string label = workspace.UndoEngine.UndoStack.Last().Label;
            Assert.False(string.IsNullOrEmpty(label));

            // The parameter is the number of steps; 1 undoes only the role creation.
            await Run<int, Unit>(workspace.UndoEngine.UndoCommand, 1);
            Assert.DoesNotContain(roles.SourceItems, x => x.Model.ID.Text == role);
            Assert.Contains(workspace.UndoEngine.RedoStack, x => x.Label == label);

            await Run<int, Unit>(workspace.UndoEngine.RedoCommand, 1);
            Assert.Contains(roles.SourceItems, x => x.Model.ID.Text == role);
        }

        /// <summary>J11 and J12: the downloaded file, changed and uploaded, is reloaded into the documents.</summary>
        [AvaloniaFact]
        public async Task DownloadAndUpload_ReloadsDocuments()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            await Run<MonModuleType, uint>(workspace.ShowDocumentCommand, MonModuleType.Roles);
            string file = Path.Combine(MonTestEnvironment.ConfigHome, "config.cc");
            // The same file name is returned to both the save dialog of the download and the open
            // dialog of the upload.
            using var dialog = MonInteractions.ShowOpenSaveDialog.RegisterHandler(x =>
            {
                x.Input.FileNames = new[] { file };
                x.SetOutput(MonMessageBoxResult.OK);
            });
            var messages = new List<string>();
            // Yes confirms the upload prompt, whose text is checked below.
            using var box = AnswerBoxes(messages, MonMessageBoxResult.Yes);

            await Run(workspace.DownloadConfigCommand);
            // Replaces the Description value after the Administrators ID, up to the next comma,
            // with "uploaded". For example, "ID": "Administrators", "Description": "x" becomes
            // "Description": "uploaded". A description that contains a comma would be only partly
            // replaced.
            string text = Regex.Replace(File.ReadAllText(file), "(\"ID\": \"Administrators\",\\s*\"Description\": )[^,]*", "$1\"uploaded\"");
            File.WriteAllText(file, text);
            await Run(workspace.UploadConfigCommand);

            Assert.Contains(messages, x => x.Contains("upload"));
            // The reload into the documents may come after the command, so this waits for it.
            await WaitFor(() => workspace.RolesDocument.Collection.SourceItems.Any(x => x.Model.Description == "uploaded"));
        }

        [AvaloniaFact]
        public async Task EditConnection_InWorkspace_AppliesToClientAndSaves()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            // The connection the workspace was opened from, as the manager holds it.
            var data = workspace.KnownBound.Connections.SelectedItems.First().Model;
            using (AnswerEdit(x => x.Timeout = 21000, true))
                await Run(workspace.EditConnectionCommand);

            // The new timeout must reach the connected client, the manager's model and the saved
            // file.
            Assert.Equal(21000, workspace.Model.Timeout);
            Assert.Equal(21000, data.Timeout);
            Assert.Equal(21000, Saved().Single(x => x.Guid == data.Guid).Timeout);
        }

        [AvaloniaFact]
        public async Task AboutAndDocs_ShowTheirWindowOrError()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            MonAboutViewModel about = null;
            // Captures the about view model in place of showing its window.
            using var aboutWindow = MonInteractions.ShowAboutWindow.RegisterHandler(x =>
            {
                about = x.Input;
                x.SetOutput(MonEditorDialogResult.Ok);
            });
            await Run(workspace.AboutCommand);
            Assert.False(string.IsNullOrEmpty(about.BuildVersion));
            Assert.StartsWith("Copyright ©", about.AssemblyCopyright);

            // No program can be started: opening the local Docs folder fails with the error box.
            var messages = new List<string>();
            using var box = AnswerBoxes(messages);
            string path = Environment.GetEnvironmentVariable("PATH");
            // With PATH pointing at the config folder, no program can be found to open the Docs
            // folder.
            Environment.SetEnvironmentVariable("PATH", MonTestEnvironment.ConfigHome);
            try
            {
                await Run(workspace.ShowHelpCommand);
            }
            finally
            {
                // Restored in finally, so a failing command cannot leave PATH changed for later
                // tests.
                Environment.SetEnvironmentVariable("PATH", path);
            }
            // Exactly one error box, naming the Docs folder beside the test binaries.
            Assert.Contains(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Docs"), messages.Single());
        }

        /// <summary>J16 and the menus: File > Exit closes the workspace and disconnects; the manager stays.</summary>
        [AvaloniaFact]
        public async Task MenuExit_ClosesWorkspaceAndDisconnects()
        {
            // The headless lifetime is never started, so it tracks the open windows only once it subscribes to them.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // Subscribes through private members of the Avalonia lifetime, and only if it has not
            // subscribed yet, so Windows lists the open windows.
            var type = typeof(ClassicDesktopStyleApplicationLifetime);
            if (type.GetField("_globalEventsSubscriptions", flags).GetValue(MonTestEnvironment.Lifetime) == null)
                type.GetMethod("SubscribeGlobalEvents", flags).Invoke(MonTestEnvironment.Lifetime, null);
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            var windows = MonTestEnvironment.Lifetime.Windows;
            // Closes workspace windows left open by earlier tests, so the empty check below
            // concerns only this workspace.
            foreach (var other in windows.OfType<MonWorkspaceWindow>().Where(x => x.DataContext != workspace).ToList())
                other.Close();
            Assert.Equal(new[] { "File", "Edit", "Tools", "Help" }, workspace.MenuItems.Select(x => x.Title));

            // Runs the File menu's Exit... command directly, as a menu click would.
            workspace.MenuItems[0].SubItems.Single(x => x.Title == "Exit...").Command.Execute(null);

            Assert.Empty(windows.OfType<MonWorkspaceWindow>());
            Assert.False(workspace.Model.IsConnected);
            // The manager's Connect command keeps running until the workspace closes, so the test
            // waits for the manager to stop being busy.
            await WaitFor(() => !workspace.KnownBound.IsBusy);
        }
    }
}
