/*
 * Runs the administrator's tool dialogs end to end against the class's test server. Each test
 * opens a workspace through the connection manager, then answers what the code asks by registering
 * handlers on the shared MonInteractions: file dialogs get a fixed path, and message boxes are
 * recorded and acknowledged. A dialog command finishes only when its handler completes, so
 * OpenDialog parks the handler on a TaskCompletionSource and returns a close action that releases
 * it. WaitFor runs pending UI-thread jobs between polls so that queued view-model work can reach
 * the state a test waits for.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Briretec.Mos.Administrator.Mvvm.ActivationWizard.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.ObjectProperties.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpcUaImport.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Devices.OpcUaClient;
using ReactiveUI;
using Xunit;

namespace Briretec.Mos.Administrator.Tests
{
    /// <summary>
    /// J48-J51: the activation wizard, OPC UA -> CSV, the object properties dialog, clipboard and search.
    /// </summary>
    [Collection(MonServerCollection.NAME)]
    public class MonToolsTests : IClassFixture<MonTestServer>
    {
        /// <summary>
        /// One instance serves every test of this class (IClassFixture), so all of them share one
        /// server process and its data folder.
        /// </summary>
        private readonly MonTestServer _server;

        public MonToolsTests(MonTestServer server) => _server = server;

        /// <summary>
        /// Polls up to 200 times, 50 ms apart (about 10 s). The closing Assert turns a timeout into
        /// a test failure instead of a silent return.
        /// </summary>
        private static async Task WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                // Runs queued dispatcher jobs so that their effects can satisfy the condition
                // before the next check.
                Dispatcher.UIThread.RunJobs();
                await Task.Delay(50);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Any open or save dialog gets this one path and OK. Disposing the returned registration
        /// removes the handler, which is why callers scope it with using around the single command
        /// that asks.
        /// </summary>
        private static IDisposable AnswerFile(string path) => MonInteractions.ShowOpenSaveDialog.RegisterHandler(x =>
        {
            x.Input.FileNames = new[] { path };
            x.SetOutput(MonMessageBoxResult.OK);
        });

        /// <summary>
        /// Each message box's text is handed to the callback and answered OK. When several boxes
        /// appear, a captured variable ends up holding the last text.
        /// </summary>
        private static IDisposable AnswerBox(Action<string> message) => MonInteractions.ShowMessageBox.RegisterHandler(x =>
        {
            message(x.Input.Message);
            x.SetOutput(MonMessageBoxResult.OK);
        });

        /// <summary>
        /// Opens a dialog through its workspace command and keeps it open until the returned
        /// action closes it; the view model the dialog shows is handed over.
        /// </summary>
        private static async Task<(T, Func<Task>)> OpenDialog<T, TResult>(Interaction<T, TResult> interaction, ICommand command, TResult result)
        {
            T shown = default;
            var close = new TaskCompletionSource();
            // The handler records the view model and then awaits close, which keeps the
            // interaction, and so the command, pending while the test works in the dialog. It is
            // registered before the command runs so the first request is caught.
            var handler = interaction.RegisterHandler(async x => { shown = x.Input; await close.Task; x.SetOutput(result); });
            var run = MonTestUtils.Execute(command);
            // The command may raise the interaction only after asynchronous work, so this waits
            // until the handler has seen it.
            await WaitFor(() => shown != null);
            // The close action completes the handler with the given result and awaits the
            // command's end. It then unregisters the handler so that later interactions reach
            // other handlers.
            return (shown, async () => { close.SetResult(); await run; handler.Dispose(); });
        }

        private static async Task Next(MonActivationWizardViewModel wizard)
        {
            // GoNext becomes executable only once the current step is valid, which can happen
            // after the step's own asynchronous work.
            await WaitFor(() => ((ICommand)wizard.GoNext).CanExecute(null));
            await wizard.GoNext.Execute();
        }

        /// <summary>
        /// Joins all validation errors of one property with "|" so that one Contains checks them
        /// together.
        /// </summary>
        private static string Errors(INotifyDataErrorInfo step, string property) =>
            string.Join("|", step.GetErrors(property).Cast<object>());

        [AvaloniaFact]
        public async Task ActivationWizard_DeviceIdFromFile_ShowsRefusal()
        {
            // Saves the device ID to a file through the Licenses page, then loads that same file
            // in the wizard's device-ID step.
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            var dd = Path.Combine(MonTestEnvironment.ConfigHome, "wizard.dd");
            using (AnswerFile(dd))
                await MonTestUtils.Execute(workspace.GeneralDocument.Licenses.SaveDeviceIdCommand);

            // false is the result the command receives when close() ends the dialog.
            var (wizard, close) = await OpenDialog(MonInteractions.ShowActivationWizardWindow, workspace.ShowActivationWizardCommand, false);
            Assert.IsType<MonIntroStepViewModel>(wizard.Router.GetCurrentViewModel());
            await Next(wizard);
            wizard.ActivationFormStep.ActivationIdText = "ABCD-1234-EFGH";
            wizard.ActivationFormStep.EmailText = "bob@example.com";
            await Next(wizard);
            using (AnswerFile(dd))
                await MonTestUtils.Execute(wizard.DeviceIdStep.OpenDeviceIdCommand);
            Assert.NotNull(wizard.DeviceIdStep.DeviceId);
            await Next(wizard);

            // Activation starts after the last Next and finishes asynchronously. Against this
            // server it ends in an error whose description contains "refused", while Finish stays
            // enabled so the wizard can still be left.
            await WaitFor(() => wizard.ActivateProductStep.IsError);
            Assert.Contains("refused", wizard.ActivateProductStep.Description);
            Assert.True(wizard.ActivateProductStep.FinishEnabled);
            await close();
        }

        [AvaloniaFact]
        public async Task ActivationWizard_BadInput_HoldsNextWithOwnErrors()
        {
            // Built directly on MonFakeModel.Instance, with no workspace or dialog, because only
            // the steps' validation is checked.
            var wizard = new MonActivationWizardViewModel();
            wizard.Initialize(MonFakeModel.Instance);
            var form = wizard.ActivationFormStep;
            form.ActivationIdText = "ABCD-1234-EFGH";
            // An address with nothing after "@" keeps the form's Next disabled even with a valid
            // activation ID.
            form.EmailText = "bob@";
            Assert.False(form.NextStepEnabled);

            wizard.DeviceIdStep.DeviceIdText = "XYZ";
            Assert.False(wizard.DeviceIdStep.NextStepEnabled);
            // "XYZ" is rejected, and the property's error text mentions "device ID".
            Assert.Contains("device ID", Errors(wizard.DeviceIdStep, nameof(MonDeviceIdStepViewModel.DeviceIdText)));

            var bad = Path.Combine(MonTestEnvironment.ConfigHome, "bad.dd");
            // A file that is not JSON makes OpenDeviceIdCommand show a message box and leave
            // DeviceId null.
            File.WriteAllText(bad, "no json");
            string message = null;
            using (AnswerBox(x => message = x))
            using (AnswerFile(bad))
                await MonTestUtils.Execute(wizard.DeviceIdStep.OpenDeviceIdCommand);
            Assert.NotNull(message);
            Assert.Null(wizard.DeviceIdStep.DeviceId);
        }

        [AvaloniaFact]
        public async Task OpcUaImport_BrowseImportRemoveSave_DisconnectsOnClose()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            // A group "Line" with two tags is synced to the server; the import tree later shows it
            // under Objects > Tags.
            var group = workspace.Model.TagManager.CreateGroup(new MonTextId("Line"));
            ((MonTagGroupBase)group).CreateTag(new MonTextId("Speed"));
            ((MonTagGroupBase)group).CreateTag(new MonTextId("Run"));
            await MonTestUtils.Execute(workspace.SyncCommand);

            var (import, close) = await OpenDialog(MonInteractions.ShowOpcUaImportWindow, workspace.ShowOpcUaImportCommand, MonEditorDialogResult.Ok);
            import.Model.EndpointUrl = $"opc.tcp://localhost:{_server.OpcUaPort}";
            await MonTestUtils.Execute(import.ConnectCommand);
            Assert.True(import.Model.IsConnected);
            // Connecting stores an import profile file somewhere under ConfigHome; Single fails if
            // there is none or more than one.
            Assert.True(File.Exists(Directory.GetFiles(MonTestEnvironment.ConfigHome, "opc_ua_import_profiles.json", SearchOption.AllDirectories).Single()));

            // Tree items load their children lazily: DoLazyLoading starts the load, and WaitFor
            // waits for the children to appear.
            var objects = (IMonLazyTreeItemViewModel)import.ObjectTree.Items.First();
            await objects.DoLazyLoading();
            await WaitFor(() => objects.Items.Any(x => x.Title == "Tags"));
            var tags = (IMonLazyTreeItemViewModel)objects.Items.Single(x => x.Title == "Tags");
            await tags.DoLazyLoading();
            await WaitFor(() => tags.Items.Any(x => x.Title == "Line"));
            var line = tags.Items.Single(x => x.Title == "Line");
            import.ObjectTree.SelectItem(line);
            // CanExecute is an observable; FirstAsync().Wait() reads its current value, which
            // turns true once the selection reaches the command.
            await WaitFor(() => import.ImportBranchCommand.CanExecute.FirstAsync().Wait());
            await import.ImportBranchCommand.Execute();
            // Importing the "Line" branch adds its two tags, Speed and Run.
            Assert.Equal(2, import.ImportCollection.SourceItems.Count);

            import.ImportCollection.SelectItem(import.ImportCollection.SourceItems.First());
            // Deleting the selected first item leaves one.
            await MonTestUtils.Execute(import.ImportCollection.DeleteItemsCommand);
            Assert.Single(import.ImportCollection.SourceItems);

            var csv = Path.Combine(MonTestEnvironment.ConfigHome, "opc.csv");
            using (AnswerFile(csv))
                await MonTestUtils.Execute(import.SaveToCsvCommand);
            var properties = new MonObjectPropertiesViewModel();
            // The CSV holds "<tag id>:" for the remaining tag, which identifies it. Its properties
            // dialog gives the OPC UA node id as the second entry, and that id must appear in the
            // CSV followed by ":".
            properties.Initialize(((MonTagGroupBase)group).Tags.Single(x => File.ReadAllText(csv).Contains(x.ID + ":")));
            Assert.StartsWith("ns=2;s=Tags.Line.", properties.Properties[1].Value);
            Assert.Contains(properties.Properties[1].Value + ":", File.ReadAllText(csv));
            await close();
            // Closing the dialog also disconnects from the OPC UA server.
            Assert.False(import.Model.IsConnected);
        }

        [AvaloniaFact]
        public async Task OpcUaImport_WrongEndpointAndEmptyList_ShowErrors()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            var (import, close) = await OpenDialog(MonInteractions.ShowOpcUaImportWindow, workspace.ShowOpcUaImportCommand, MonEditorDialogResult.Ok);
            import.Model.EndpointUrl = "opc.tcp://localhost:1";
            string message = null;
            using (AnswerBox(x => message = x))
            {
                // The connect to port 1 fails and reports "Could not connect" in a message box.
                await MonTestUtils.Execute(import.ConnectCommand);
                Assert.Contains("Could not connect", message);
                // With the import list still empty, Save to CSV only reports "No items to import".
                await MonTestUtils.Execute(import.SaveToCsvCommand);
                Assert.Equal("No items to import", message);
            }
            Assert.False(import.Model.IsConnected);
            await close();
        }

        [AvaloniaFact]
        public async Task OpcUaImport_SignedEndpoint_ConnectsOnlyOnceServerCertificateIsTrusted()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            var (import, close) = await OpenDialog(MonInteractions.ShowOpcUaImportWindow, workspace.ShowOpcUaImportCommand, MonEditorDialogResult.Ok);
            import.Model.EndpointUrl = $"opc.tcp://localhost:{_server.OpcUaPort}";
            (import.Model.SecurityPolicy, import.Model.SecurityPolicyMode) = (MonOpcUaClientSecurityPolicy.Basic256Sha256, MonOpcUaClientSecurityPolicyMode.Sign);
            var messages = new List<string>();
            var answer = MonMessageBoxResult.No;
            // Only trust questions get the captured answer, so changing it later changes the reply
            // to later questions; every other box gets OK.
            using (MonInteractions.ShowMessageBox.RegisterHandler(x => { messages.Add(x.Input.Message); x.SetOutput(x.Input.Message.Contains("not trusted") ? answer : MonMessageBoxResult.OK); }))
            {
                await MonTestUtils.Execute(import.ConnectCommand);
                Assert.False(import.Model.IsConnected);
                // Declining trust (No) leaves the client unconnected and produces two boxes: the
                // trust question, then the rejection.
                Assert.Contains("not trusted", messages[0]);
                Assert.Contains("rejected", messages[1]);

                answer = MonMessageBoxResult.Yes;
                // Command availability updates after the previous run, so each next command waits
                // for CanExecute.
                await WaitFor(() => import.ConnectCommand.CanExecute(null));
                await MonTestUtils.Execute(import.ConnectCommand);
                Assert.True(import.Model.IsConnected);
                await WaitFor(() => import.DisconnectCommand.CanExecute(null));
                await MonTestUtils.Execute(import.DisconnectCommand);
                await WaitFor(() => import.ConnectCommand.CanExecute(null));
                await MonTestUtils.Execute(import.ConnectCommand);
            }
            Assert.True(import.Model.IsConnected);
            // The two boxes of the refusal plus the accepted trust question make 3. The reconnect
            // after Disconnect adds none, so the accepted certificate stays trusted.
            Assert.Equal(3, messages.Count);
            await close();
        }

        /// <summary>The Scripts document with two groups, the first holding two expressions.</summary>
        private async Task<(MonScriptsDocumentViewModel, IMonTreeItemViewModelBase, IMonTreeItemViewModelBase)> ScriptsWithGroupsAsync()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            ((ReactiveCommand<MonModuleType, uint>)workspace.ShowDocumentCommand).Execute(MonModuleType.Scripts).Subscribe(_ => { });
            var scripts = workspace.ScriptsDocument;
            var tree = scripts.ExpressionsDocument.ObjectTree;
            var root = (MonRootExpressionGroupItemViewModel)tree.Items.First();
            // Each run creates one group under the root, giving two groups.
            await ((ReactiveCommand<object, System.Reactive.Unit>)root.CreateTreeItemCommand).Execute(null);
            await ((ReactiveCommand<object, System.Reactive.Unit>)root.CreateTreeItemCommand).Execute(null);
            var first = root.Items.First();
            var second = root.Items.Last();
            second.IsSelected = true;
            // Second is selected first, so the first group ends up selected when its expressions
            // are created.
            first.IsSelected = true;
            var collection = ((MonExpressionGroupItemViewModel)first).Collection;
            // The two runs create Expression1 and Expression2 in the first group, as later asserts
            // expect.
            await ((ReactiveCommand<object, System.Reactive.Unit>)collection.CreateItemCommand).Execute(null);
            await ((ReactiveCommand<object, System.Reactive.Unit>)collection.CreateItemCommand).Execute(null);
            return (scripts, first, second);
        }

        [AvaloniaFact]
        public async Task ObjectProperties_ListItem_ShowsPlainPathAndOpcUaId()
        {
            var (_, first, _) = await ScriptsWithGroupsAsync();
            var collection = ((MonExpressionGroupItemViewModel)first).Collection;
            // Ten rounds of dispatcher jobs, 25 ms apart, let queued work finish before an item is
            // selected; there is no single condition to wait on here.
            for (int i = 0; i < 10; i++) { Dispatcher.UIThread.RunJobs(); await Task.Delay(25); }
            collection.SelectItem(collection.SourceItems.First());
            await WaitFor(() => collection.CurrentItem != null);
            MonObjectPropertiesViewModel shown = null;
            using (MonInteractions.ShowObjectProperties.RegisterHandler(x =>
                   {
                       shown = x.Input;
                       x.SetOutput(MonEditorDialogResult.Ok);
                   }))
                await ((ReactiveCommand<object, System.Reactive.Unit>)collection.ShowPropertiesCommand).Execute(null);

            Assert.Equal(new[] { "Plain Path", "OPC UA" }, shown.Properties.Select(x => x.Title));
            // The plain path is "<group title>.Expression1". The OPC UA id puts
            // "ns=2;s=Expressions." before that path.
            Assert.Equal(first.Title + ".Expression1", shown.Properties[0].Value);
            Assert.Equal("ns=2;s=Expressions." + first.Title + ".Expression1", shown.Properties[1].Value);
        }

        [AvaloniaFact]
        public async Task Clipboard_CopyCutPasteBetweenGroups_AndSearch()
        {
            var (scripts, first, second) = await ScriptsWithGroupsAsync();
            var source = ((MonExpressionGroupItemViewModel)first).Collection;
            var target = ((MonExpressionGroupItemViewModel)second).Collection;

            source.SelectItem(source.SourceItems.First());
            await MonTestUtils.Execute(source.CopyItemsCommand);
            await MonTestUtils.Execute(target.PasteItemsCommand);
            await MonTestUtils.Execute(target.PasteItemsCommand);
            // Copying Expression1 and pasting it twice into the empty group gives Expression1 and
            // Expression2: the second paste gets a new id instead of a duplicate.
            Assert.Equal(new[] { "Expression1", "Expression2" }, target.SourceItems.Select(x => x.Model.ID.ToString()));

            // A cut pasted back into its own group changes nothing and stays on the clipboard; into a group
            // holding the id it is refused whole.
            source.SelectItem(source.SourceItems.Last());
            await MonTestUtils.Execute(source.CutItemsCommand);
            await MonTestUtils.Execute(source.PasteItemsCommand);
            // The cut Expression2 pasted back into its own group leaves the count at 2.
            Assert.Equal(2, source.SourceItems.Count);
            string message = null;
            using (AnswerBox(x => message = x))
                await MonTestUtils.Execute(target.PasteItemsCommand);
            // The target already holds an Expression2, so the paste is refused with a message.
            Assert.Contains("already exists", message);
            // The source model still holds both expressions, so the refused cut removed nothing.
            Assert.Equal(2, source.Model.Expressions.Count());

            scripts.ExpressionsDocument.SearchText = "zzz";
            // "zzz" matches nothing, so both groups hide.
            await WaitFor(() => !first.IsVisible && !second.IsVisible);
            scripts.ExpressionsDocument.SearchText = "Expression2";
            // "Expression2" keeps the first group visible, and exactly one of its two items, the
            // one not matching, is flagged hidden.
            await WaitFor(() => first.IsVisible && source.SourceItems.Count(x => x.IsHiddenInSearchResult == true) == 1);
        }
    }
}
