/*
 * Drives the Devices document through its view models against the shared test server, checking
 * tree editing, property editors and OPC UA client certificate handling. Each test opens a fresh
 * workspace with OpenDevicesAsync, which selects the tree root. Children are then made through
 * Create, which runs the parent's create command and picks out the one new item by comparing the
 * child list before and after. Commands go through Run, which polls CanExecute via Until before
 * executing, because availability often changes a moment after a selection or another command.
 * Message box and file dialog requests are answered by handlers that stay registered only inside
 * their using scope. Edits reach the server only when the workspace's sync command runs; the tree
 * test then reads the server's configuration.json to confirm.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Briretec.Mos.Administrator.Mvvm.Devices.View;
using Briretec.Mos.Administrator.Mvvm.Devices.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.OpcUaClient.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.View;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Devices;
using Briretec.Mos.Devices.IEC60870;
using Briretec.Mos.Devices.Modbus;
using Briretec.Mos.Devices.IEC60870.CS104;
using Briretec.Mos.Devices.OpcUaClient;
using Briretec.Mos.Stores.DataConnectors;
using ReactiveUI;
using Xunit;

namespace Briretec.Mos.Administrator.Tests
{
    /// <summary>
    /// J25-J27: the Devices document (tree, property viewer, OPC UA client certificates).
    /// </summary>
    [Collection(MonServerCollection.NAME)]
    public class MonDevicesTests : IClassFixture<MonTestServer>
    {
        /// <summary>
        /// Class fixture that supplies the running server's ports and data folder.
        /// </summary>
        private readonly MonTestServer _server;

        public MonDevicesTests(MonTestServer server) => _server = server;

        [AvaloniaFact]
        public async Task Tree_GroupDeviceSubDeviceRenameCopyMoveDelete_ReachServerOnSync()
        {
            var (workspace, doc, root) = await OpenDevicesAsync();
            // The first plain toolbar button's CommandParameter serves as the kind to create; the
            // assertion below pins that it yields a device group.
            var group = (IMonTreeEditableItemViewModelBase)await Create(root, ((MonToolbarButtonViewModel)doc.Toolbar.First(x => x is MonToolbarButtonViewModel)).CommandParameter);
            Assert.IsType<MonDeviceGroup>(group.UnknownModel);
            var rest = (IMonTreeEditableItemViewModelBase)await Create(root, typeof(MonRestChannel));
            // The "New Sub-Device" button acts on the selected item, so the channel is selected
            // first; exactly one child must result.
            doc.ObjectTree.SelectItem(rest);
            var subDevice = doc.Toolbar.OfType<MonToolbarButtonViewModel>().Single(x => x.Title == "New Sub-Device");
            await Run(subDevice.Command, subDevice.CommandParameter);
            Assert.Single(rest.Items);

            // The first eight hex digits of a fresh GUID make the name unique, so the
            // configuration check at the end can only match this rename.
            var name = "Rest" + Guid.NewGuid().ToString("N")[..8];
            // Rename asks for the name through a message box; the handler fills the input and
            // answers OK, and is disposed once the command finishes.
            using (MonInteractions.ShowMessageBox.RegisterHandler(x => { x.Input.Input = name; x.SetOutput(MonMessageBoxResult.OK); }))
                await Run(rest.RenameTreeItemCommand);
            Assert.Equal(name, rest.Title);

            // Copy, then paste onto the root; the pasted node is found by diffing the root's
            // children.
            await Run(rest.CopyTreeItemCommand);
            var before = root.Items.ToList();
            await Run(((IMonTreeEditableItemViewModelBase)root).PasteTreeItemCommand);
            var copy = (IMonTreeEditableItemViewModelBase)root.Items.Except(before).Single();
            // The pasted node gets a title of its own and carries the sub-device with it.
            Assert.NotEqual(name, copy.Title);
            Assert.Single(copy.Items);

            // Cut and paste into the group moves the node: it appears under the group and leaves
            // the root.
            await Run(copy.CutTreeItemCommand);
            await Run(group.PasteTreeItemCommand);
            Assert.Equal(copy.Title, group.Items.Single().Title);
            Assert.DoesNotContain(root.Items, x => x.Title == copy.Title);
            // Cutting the moved node and pasting it into its own parent keeps one child and one
            // model device. The node stays at the 0.7 cut opacity afterwards.
            await Run(((IMonTreeEditableItemViewModelBase)group.Items.Single()).CutTreeItemCommand);
            await Run(group.PasteTreeItemCommand);
            Assert.Single(group.Items);
            Assert.Single(((MonDeviceGroup)group.UnknownModel).Devices);
            Assert.Equal(0.7, group.Items.Single().Opacity); // still cut

            // Delete followed by a one-step undo brings the child back; UndoCommand takes the
            // number of steps to undo.
            await Run(((IMonTreeEditableItemViewModelBase)group.Items.Single()).DeleteFromParentCommand);
            Assert.Empty(group.Items);
            await ((ReactiveCommand<int, Unit>)workspace.UndoEngine.UndoCommand).Execute(1);
            Assert.Single(group.Items);

            // Only after sync does the server's configuration.json hold the quoted new name,
            // proving that the renamed channel was saved.
            await MonTestUtils.Execute(workspace.SyncCommand);
            Assert.Contains($"\"{name}\"", File.ReadAllText(Path.Combine(_server.DataFolder, "configuration.json")));
        }

        [AvaloniaFact]
        public async Task Properties_EveryKindBuildsItsEditors_EditsAreValidatedAndUndoable()
        {
            var (workspace, doc, root) = await OpenDevicesAsync();
            // Entries that have sub-menus contribute their sub-items, and leaf entries contribute
            // themselves, so every creatable device kind gets visited.
            var menu = doc.Toolbar.OfType<MonToolbarDropDownButtonViewModel>().First().MenuItems;
            foreach (var entry in menu.SelectMany(x => x.MenuItems.Count > 0 ? x.MenuItems.ToArray() : new[] { x }))
            {
                // Each new device, once selected, must switch the viewer to its type and give
                // every page editors, either directly or on its first sub-page.
                doc.ObjectTree.SelectItem(await Create(root, entry.CommandParameter));
                Assert.Equal(entry.CommandParameter, doc.PropertyViewer.CurrentType);
                Assert.All(doc.PropertyViewer.Pages, x => Assert.NotNull(x.Editors ?? x.SubPages?.First().Editors));
            }

            var iec = await Create(root, typeof(MonIEC104PrimaryDevice));
            doc.ObjectTree.SelectItem(iec);
            var editors = doc.PropertyViewer.Pages.SelectMany(x => x.Editors).ToList();
            // The IEC 104 device's zone combo box must show a value that is one of its own items.
            var zone = editors.OfType<MonPropertyViewerTextComboBoxViewModel<IMonIEC60870Device>>().Single();
            Assert.Contains(zone.Items, x => Equals(x.Value, zone.Value));

            // Labels and fields are separate entries in the editor list, so the Port field is the
            // entry right after the "Port" label.
            var port = (IMonPropertyViewerTextFieldViewModel)editors[editors.FindIndex(x => x is IMonPropertyViewerLabelViewModel l && l.Label == "Port") + 1];
            // An InvalidOperationException from the invalid text is swallowed; what counts is that
            // the field reports an error.
            try { port.Value = "abc"; } catch (InvalidOperationException) { }
            Assert.True(((INotifyDataErrorInfo)port).HasErrors);
            // A valid value writes through to the model, and one undo step restores the port of
            // 2404 that a new device has here.
            port.Value = "2500";
            Assert.Equal(2500, ((MonIEC104PrimaryDevice)iec.UnknownModel).Port);
            await ((ReactiveCommand<int, Unit>)workspace.UndoEngine.UndoCommand).Execute(1);
            Assert.Equal(2404, ((MonIEC104PrimaryDevice)iec.UnknownModel).Port);
        }

        [AvaloniaFact]
        public async Task Properties_SwitchingPagesAndDevices_ShowsTheirValues()
        {
            var (_, doc, root) = await OpenDevicesAsync();
            // A real headless window is needed so the TabControl and its ContentPresenters exist
            // in the visual tree.
            var window = new Window { Width = 1200, Height = 800, Content = new MonDevicesControl { DataContext = doc } };
            window.Show();
            // Selecting a child makes the TreeView look for it among the root items too.
            doc.ObjectTree.SelectItem(await Create(root, typeof(MonIEC104PrimaryDevice)));
            // RunJobs runs pending dispatcher work so bindings and layout are up to date before
            // the visual tree is searched.
            Dispatcher.UIThread.RunJobs();
            var tabs = window.GetVisualDescendants().OfType<MonFullViewerControl>().Single().GetVisualDescendants().OfType<TabControl>().First();

            // The second tab holds the Host label.
            tabs.SelectedIndex = 1;
            Dispatcher.UIThread.RunJobs();
            var shown = tabs.GetVisualDescendants().OfType<ContentPresenter>().Select(x => x.Content).OfType<IMonPropertyViewerLabelViewModel>();
            Assert.Contains(shown, x => x.Label == "Host");

            // Two devices of one kind share the editors: the enum combo boxes show the second one's values.
            var first = await Create(root, typeof(MonModbusTcpDevice));
            var second = await Create(root, typeof(MonModbusTcpDevice));
            doc.ObjectTree.SelectItem(first);
            Dispatcher.UIThread.RunJobs();
            // The Connection tab is chosen by its index among the viewer's pages.
            tabs.SelectedIndex = doc.PropertyViewer.Pages.ToList().FindIndex(x => x.Title == "Connection");
            Dispatcher.UIThread.RunJobs();
            doc.ObjectTree.SelectItem(second);
            Dispatcher.UIThread.RunJobs();
            // After switching to the second device, the page's only ComboBox must show that
            // device's transport.
            var transport = tabs.GetVisualDescendants().OfType<ComboBox>().Single();
            Assert.Equal("TCP/IP", ((MonComboBoxItemViewModel)transport.SelectionBoxItem)?.DisplayText);
            window.Close();
        }

        [AvaloniaFact]
        public async Task OpcUaClient_PullServerCert_AddsUntrustedOnce_UnsupportedPolicyRefused()
        {
            var (_, doc, root) = await OpenDevicesAsync();
            var item = await Create(root, typeof(MonOpcUaClientPrimaryDevice));
            var device = (MonOpcUaClientPrimaryDevice)item.UnknownModel;
            // The endpoint points at the test server's own OPC UA port, so the pull fetches that
            // server's certificate.
            device.EndpointUrl = $"opc.tcp://localhost:{_server.OpcUaPort}";
            doc.ObjectTree.SelectItem(item);
            var pull = doc.PropertyViewer.Pages.SelectMany(x => x.Editors).OfType<MonPropertyViewerPullCertificateEditorViewModel>().Single();
            var messages = new System.Collections.Generic.List<string>();
            // Every message is recorded and answered Yes, so each step's outcome can be read from
            // the last message.
            using var box = MonInteractions.ShowMessageBox.RegisterHandler(x => { messages.Add(x.Input.Message); x.SetOutput(MonMessageBoxResult.Yes); });

            await Run(pull.EditorCommand);
            // The first pull stores one certificate, untrusted. A second pull reports a duplicate
            // thumbprint and adds nothing.
            Assert.False(device.Certificates.Single().IsTrusted);
            await Run(pull.EditorCommand);
            Assert.Contains("same thumbprint", messages.Last());
            // With Basic128Rsa15 the pull is refused as not supported, and the single certificate
            // from before stays.
            device.SecurityPolicy = MonOpcUaClientSecurityPolicy.Basic128Rsa15;
            await Run(pull.EditorCommand);
            Assert.Contains("not supported", messages.Last());
            Assert.Single(device.Certificates);
        }

        [AvaloniaFact]
        public async Task OpcUaClient_Certificates_ImportTrustRejectDelete()
        {
            var (_, doc, root) = await OpenDevicesAsync();
            var item = await Create(root, typeof(MonOpcUaClientPrimaryDevice));
            doc.ObjectTree.SelectItem(item);
            var presenter = doc.PropertyViewer.Pages.SelectMany(x => x.Editors).OfType<MonOpcUaClientPropertyViewerCertificatesPresenterViewModel>().Single();
            // The presenter's UnknownContext is the certificates document view model that holds
            // the import, trust and reject commands.
            var certificates = (MonOpcUaClientCertificatesDocumentViewModel)((IMonPropertyViewerTemplateControlViewModel)presenter).UnknownContext;
            using var rsa = RSA.Create(2048);
            var file = Path.Combine(MonTestEnvironment.ConfigHome, "device-ca.der");
            // The certificate is self-signed and valid from one day back to nine days ahead; only
            // its DER bytes are written.
            File.WriteAllBytes(file, new CertificateRequest("CN=device ca", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(9)).RawData);

            // The dialog returns the same file twice, yet the collection ends with one
            // certificate, imported as trusted.
            using (MonInteractions.ShowOpenSaveDialog.RegisterHandler(x => { x.Input.FileNames = new[] { file, file }; x.SetOutput(MonMessageBoxResult.OK); }))
                await MonTestUtils.Execute(certificates.ImportCertificateCommand);
            var collection = certificates.CertificateCollection;
            var cert = collection.SourceItems.Single();
            Assert.True(cert.Model.IsTrusted);

            collection.SelectedItems.Add(cert);
            // Reject and Trust need a selection and become available only after it is seen, hence
            // the waits.
            await Until(() => certificates.RejectCommand.CanExecute(null));
            await MonTestUtils.Execute(certificates.RejectCommand);
            Assert.False(cert.Model.IsTrusted);
            await Until(() => certificates.TrustCommand.CanExecute(null));
            await MonTestUtils.Execute(certificates.TrustCommand);
            Assert.True(cert.Model.IsTrusted);
            await MonTestUtils.Execute(collection.DeleteItemsCommand);
            // Deleting the selected item removes the certificate from the device model itself.
            Assert.Empty(((MonOpcUaClientPrimaryDevice)item.UnknownModel).Certificates);
        }

        #region Helpers

        /// <summary>
        /// Returns the workspace, the Devices document and its first tree item. That item stays
        /// selected, so toolbar commands act on it.
        /// </summary>
        private async Task<(MonWorkspaceViewModel, MonDevicesDocumentViewModel, IMonTreeEditableItemViewModelBase)> OpenDevicesAsync()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            await ((ReactiveCommand<MonModuleType, uint>)workspace.ShowDocumentCommand).Execute(MonModuleType.Devices);
            var doc = workspace.DevicesDocument;
            var root = (IMonTreeEditableItemViewModelBase)doc.ObjectTree.Items.First();
            doc.ObjectTree.SelectItem(root);
            return (workspace, doc, root);
        }

        /// <summary>Runs the node's create command with the toolbar's parameter; returns the new child.</summary>
        private static async Task<IMonTreeItemViewModelBase> Create(IMonTreeEditableItemViewModelBase parent, object parameter)
        {
            // Except(before).Single() fails the test if the create command adds no child or more
            // than one.
            var before = parent.Items.ToList();
            await Run(parent.CreateTreeItemCommand, parameter);
            return parent.Items.Except(before).Single();
        }

        /// <summary>
        /// Parameterless ReactiveCommand&lt;Unit, Unit&gt; instances run with Execute(); every
        /// other command is cast to ReactiveCommand&lt;object, Unit&gt;, and any other type throws
        /// InvalidCastException.
        /// </summary>
        private static async Task Run(ICommand command, object parameter = null)
        {
            await Until(() => command.CanExecute(parameter));
            if (command is ReactiveCommand<Unit, Unit> plain)
                await plain.Execute();
            else
                await ((ReactiveCommand<object, Unit>)command).Execute(parameter);
        }

        /// <summary>
        /// Polls up to 100 times at 20 ms, about two seconds, then asserts once more so that a
        /// timeout fails the test.
        /// </summary>
        private static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                await Task.Delay(20);
            Assert.True(condition());
        }

        #endregion
    }
}
