/*
 * Checks the OPC UA document's Server, Aliases and Client Certificates pages against the shared
 * test server. OpenServerPageAsync opens a workspace, shows the OPC UA document and returns the
 * Server page's editors with the manager model behind them. OpenPageAsync<T> uses it and then
 * takes the document view model behind another page's single presenter. Certificates and files are
 * made fresh with MakeCertificate and WriteFile in a temp folder, and dialogs are answered through
 * AnswerFileDialog. After sync, ReadServerOpcUa parses the OpcUa section of the server's
 * configuration.json to see what arrived.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia.Headless.XUnit;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.OpcUa.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Core.OpcUa;
using ReactiveUI;
using Xunit;

namespace Briretec.Mos.Administrator.Tests
{
    /// <summary>
    /// J45-J47: the OPC UA document's Server, Aliases and Client Certificates pages.
    /// </summary>
    [Collection(MonServerCollection.NAME)]
    public class MonOpcUaTests : IClassFixture<MonTestServer>
    {
        private readonly MonTestServer _server;
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder with the
        /// "mon-opcua-" prefix.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("mon-opcua-").FullName;

        public MonOpcUaTests(MonTestServer server) => _server = server;

        [AvaloniaFact]
        public async Task Settings_PortCertificateAndPolicies_ReachServerOnSync()
        {
            var (workspace, manager, server) = await OpenServerPageAsync();
            // The PFX is exported with the password "secret", which the message box handler then
            // supplies when the import asks for it.
            var pfx = WriteFile("server.pfx", MakeCertificate("server").Export(X509ContentType.Pfx, "secret"));
            using var dialog = AnswerFileDialog(pfx);
            using var password = MonInteractions.ShowMessageBox.RegisterHandler(x => { x.Input.Password = "secret"; x.SetOutput(MonMessageBoxResult.OK); });

            // The Server page has a single text field, the TCP port.
            server.OfType<MonPropertyViewerTextFieldViewModel<MonOpcUaManager>>().Single().Value = "4850";
            await MonTestUtils.Execute(server.OfType<MonPropertyViewerSslViewModel<MonOpcUaManager>>().Single().ImportCustomCaCommand);
            server.OfType<MonPropertyViewerCheckboxViewModel<MonOpcUaManager>>().Single(x => x.Label == "Basic256").Value = true;
            // The second enum combo box is picked by position, so this depends on the order of
            // editors on the page; it sets the Basic256 mode.
            server.OfType<MonPropertyViewerEnumComboBoxViewModel<MonOpcUaManager>>().ElementAt(1).Value = MonOpcUaSecurityPolicyMode.Sign;
            await MonTestUtils.Execute(workspace.SyncCommand);

            var saved = ReadServerOpcUa();
            // The saved settings hold the port, a certificate object, and Basic256 enabled with
            // mode Sign stored as its integer value.
            Assert.Equal(4850, saved.GetProperty("TcpPort").GetInt32());
            Assert.Equal(JsonValueKind.Object, saved.GetProperty("ServerCertificate").ValueKind);
            Assert.True(saved.GetProperty("Basic256SecurityPolicy").GetProperty("IsEnabled").GetBoolean());
            Assert.Equal((int)MonOpcUaSecurityPolicyMode.Sign, saved.GetProperty("Basic256SecurityPolicy").GetProperty("Mode").GetInt32());

            // Resetting the custom certificate sets the manager's ServerCertificate back to null.
            await MonTestUtils.Execute(server.OfType<MonPropertyViewerSslViewModel<MonOpcUaManager>>().Single().ResetCustomCaCommand);
            Assert.Null(manager.ServerCertificate);
        }

        [AvaloniaFact]
        public async Task Settings_PortOutOfRangeOrWrongPfxPassword_ShowErrorAndKeepSettings()
        {
            var (_, manager, server) = await OpenServerPageAsync();
            var port = server.OfType<MonPropertyViewerTextFieldViewModel<MonOpcUaManager>>().Single();
            // Snapshot of the settings, so it can be shown later that neither failure changed
            // them.
            var (tcpPort, certificate) = (manager.TcpPort, manager.ServerCertificate);
            var pfx = WriteFile("wrong.pfx", MakeCertificate("server").Export(X509ContentType.Pfx, "secret"));
            string error = null;
            using var dialog = AnswerFileDialog(pfx);
            using var box = MonInteractions.ShowMessageBox.RegisterHandler(x =>
            {
                // The password prompt is told apart by PasswordBoxVisibility and gets the wrong
                // password; any other message is kept as the error.
                if (x.Input.PasswordBoxVisibility) x.Input.Password = "wrong"; else error = x.Input.Message;
                x.SetOutput(MonMessageBoxResult.OK);
            });

            // 70000 is above the largest TCP port, 65535, so the field reports an error.
            port.Value = "70000";
            await MonTestUtils.Execute(server.OfType<MonPropertyViewerSslViewModel<MonOpcUaManager>>().Single().ImportCustomCaCommand);

            Assert.True(port.HasErrors);
            Assert.StartsWith("Failed to import the server certificate", error);
            Assert.Equal((tcpPort, certificate), (manager.TcpPort, manager.ServerCertificate));
        }

        [AvaloniaFact]
        public async Task Aliases_NewEditCopyPasteDeleteExport_AreUndoable()
        {
            var (workspace, manager, document) = await OpenPageAsync<MonOpcUaAliasesDocumentViewModel>("Aliases");
            var aliases = document.Collection;
            int count = manager.Aliases.Count();

            await ((ReactiveCommand<object, Unit>)aliases.CreateItemCommand).Execute(null);
            var created = manager.Aliases.Last();
            // Fields are taken by position: index 1 shows the name and index 2 the target.
            var fields = document.PropertyViewer.Pages.Single().Editors.OfType<IMonPropertyViewerTextFieldViewModel>().ToArray();
            // The viewer fills in the new alias a moment after creation, so the name field is
            // waited for.
            await Until(() => fields[1].Value == created.Name);
            fields[2].Value = "Group1.Pump";
            Assert.Equal("Group1.Pump", created.Target);

            await Until(() => aliases.CopyItemsCommand.CanExecute(null));
            await MonTestUtils.Execute(aliases.CopyItemsCommand);
            await Until(() => aliases.PasteItemsCommand.CanExecute(null));
            // Copy and paste adds a second alias with the same name and target but a new ID, hence
            // count + 2.
            await MonTestUtils.Execute(aliases.PasteItemsCommand);
            var copy = manager.Aliases.Last();
            Assert.Equal(count + 2, manager.Aliases.Count());
            Assert.Equal(("Group1.Pump", created.Name), (copy.Target, copy.Name));
            Assert.NotEqual(created.ID, copy.ID);

            var file = Path.Combine(_folder, "opc_ua_aliases.csv");
            using (AnswerFileDialog(file))
                await MonTestUtils.Execute(document.ExportCommand);
            // Each exported line is the ID number, name and target, separated by commas.
            Assert.Contains($"{copy.ID.Number},{copy.Name},Group1.Pump", File.ReadAllText(file));

            aliases.SelectedItems.Clear();
            // Only the copy is selected, so Delete removes just that alias.
            aliases.SelectedItems.Add(aliases.SourceItems.Single(x => x.Model == copy));
            await Until(() => aliases.DeleteItemsCommand.CanExecute(null));
            await MonTestUtils.Execute(aliases.DeleteItemsCommand);
            Assert.DoesNotContain(copy, manager.Aliases);

            await ((ReactiveCommand<int, Unit>)workspace.UndoEngine.UndoCommand).Execute(1);
            // After one undo, the alias is looked up by ID, not by reference.
            Assert.Contains(manager.Aliases, x => x.ID == copy.ID);
        }

        [AvaloniaFact]
        public async Task Aliases_ImportCsv_ShowsErrorOrImportsAsOneStep()
        {
            var (workspace, manager, document) = await OpenPageAsync<MonOpcUaAliasesDocumentViewModel>("Aliases");
            int count = manager.Aliases.Count();
            string error = null;
            using var box = MonInteractions.ShowMessageBox.RegisterHandler(x => { error = x.Input.Message; x.SetOutput(MonMessageBoxResult.OK); });

            // A CSV without an Id column is refused with a message and adds nothing.
            using (AnswerFileDialog(WriteFile("bad.csv", "Name,Target\nA,B\n"u8.ToArray())))
                await MonTestUtils.Execute(document.ImportCommand);
            Assert.Contains("no column 'Id'", error);
            Assert.Equal(count, manager.Aliases.Count());

            // Import is available again only after the first run finishes.
            await Until(() => document.ImportCommand.CanExecute(null));
            // Rows with empty Id cells are added in file order.
            using (AnswerFileDialog(WriteFile("good.csv", "Id,Name,Target\n,Valve,Group1.Valve\n,Motor,Group1.Motor\n"u8.ToArray())))
                await MonTestUtils.Execute(document.ImportCommand);
            Assert.Equal(new[] { "Valve", "Motor" }, manager.Aliases.Skip(count).Select(x => x.Name));

            // One undo removes both rows, so the import is a single undo step.
            await ((ReactiveCommand<int, Unit>)workspace.UndoEngine.UndoCommand).Execute(1);
            Assert.Equal(count, manager.Aliases.Count());
        }

        [AvaloniaFact]
        public async Task ClientCertificates_ImportTrustRejectViewExportDelete_ReachServerOnSync()
        {
            var (workspace, manager, document) = await OpenPageAsync<MonOpcUaCertificateDocumentViewModel>("Client Certificates");
            // A GUID in the subject name keeps this certificate's name apart from other
            // certificates on the shared server.
            var first = MakeCertificate("first" + Guid.NewGuid().ToString("N"));
            // The same certificate appears under two extensions next to a second one and a broken
            // file.
            var files = new[]
            {
                WriteFile("first.der", first.RawData),
                WriteFile("first-again.cer", first.RawData),
                WriteFile("second.crt", MakeCertificate("second").RawData),
                WriteFile("broken.cer", "not a certificate"u8.ToArray())
            };
            var messages = new System.Collections.Generic.List<string>();
            using var box = MonInteractions.ShowMessageBox.RegisterHandler(x => { messages.Add(x.Input.Message); x.SetOutput(MonMessageBoxResult.OK); });
            int count = manager.Certificates.Count();

            using (AnswerFileDialog(files))
                await MonTestUtils.Execute(document.ImportCertificateCommand);
            // The one message ends with the broken file's name, and only two certificates are
            // added, so the repeat is dropped.
            Assert.EndsWith(Environment.NewLine + "broken.cer", messages.Single());
            Assert.Equal(count + 2, manager.Certificates.Count());

            var certificates = document.CertificateCollection;
            var item = certificates.SourceItems.Single(x => x.Model.Thumbprint == first.Thumbprint);
            certificates.SelectedItems.Add(item);
            await Until(() => document.RejectCommand.CanExecute(null));
            // Reject, trust, reject: the certificate ends untrusted, which the sync check below
            // relies on.
            await MonTestUtils.Execute(document.RejectCommand);
            Assert.False(item.Model.IsTrusted);
            await Until(() => document.TrustCommand.CanExecute(null));
            await MonTestUtils.Execute(document.TrustCommand);
            await Until(() => document.RejectCommand.CanExecute(null));
            await MonTestUtils.Execute(document.RejectCommand);

            await MonTestUtils.Execute(document.ViewCertificateCommand);
            // Viewing shows the certificate details as a second message box, which includes the
            // thumbprint.
            await Until(() => messages.Count == 2);
            Assert.Contains("Thumbprint: " + first.Thumbprint, messages.Last());

            // Given a folder, export writes "name [thumbprint].der" holding the certificate's raw
            // bytes.
            using (AnswerFileDialog(_folder))
                await MonTestUtils.Execute(document.ExportCertificateCommand);
            var exported = Path.Combine(_folder, $"{item.Model.Name} [{first.Thumbprint}].der");
            Assert.Equal(first.RawData, File.ReadAllBytes(exported));

            await MonTestUtils.Execute(workspace.SyncCommand);
            // The server's copy holds the raw data in Base64 with IsTrusted false.
            Assert.Contains(ReadServerOpcUa().GetProperty("Certificates").EnumerateArray(),
                x => x.GetProperty("RawData").GetString() == Convert.ToBase64String(first.RawData) && !x.GetProperty("IsTrusted").GetBoolean());

            // The certificate is still selected, so Delete removes it from the manager.
            await MonTestUtils.Execute(certificates.DeleteItemsCommand);
            Assert.DoesNotContain(manager.Certificates, x => x.Thumbprint == first.Thumbprint);
        }

        #region Helpers

        /// <summary>
        /// Shows the OPC UA document and returns the Server page's editors with the workspace's OPC
        /// UA manager.
        /// </summary>
        private async Task<(MonWorkspaceViewModel, MonOpcUaManager, IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel>[])> OpenServerPageAsync()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            await ((ReactiveCommand<MonModuleType, uint>)workspace.ShowDocumentCommand).Execute(MonModuleType.OpcUa);
            var page = workspace.OpcUaDocument.PropertyViewer.Pages.Single(x => x.Title == "Server");
            return (workspace, workspace.Model.OpcUaManager, page.Editors.ToArray());
        }

        private async Task<(MonWorkspaceViewModel, MonOpcUaManager, T)> OpenPageAsync<T>(string title)
        {
            var (workspace, manager, _) = await OpenServerPageAsync();
            // The page's only editor is the presenter of its document.
            var page = workspace.OpcUaDocument.PropertyViewer.Pages.Single(x => x.Title == title);
            // A missing page or a page with more than one editor fails Single.
            return (workspace, manager, (T)((IMonPropertyViewerTemplateControlViewModel)page.Editors.Single()).UnknownContext);
        }

        /// <summary>Answers the next open/save/folder dialogs with the given paths.</summary>
        private static IDisposable AnswerFileDialog(params string[] paths) =>
            MonInteractions.ShowOpenSaveDialog.RegisterHandler(x => { x.Input.FileNames = paths; x.SetOutput(MonMessageBoxResult.OK); });

        /// <summary>
        /// A 2048-bit RSA key with SHA-256 and PKCS#1 signing; validity starts a day back, so the
        /// certificate is valid at once, and ends in 30 days.
        /// </summary>
        private static X509Certificate2 MakeCertificate(string name)
        {
            using var rsa = RSA.Create(2048);
            var request = new CertificateRequest("CN=" + name, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(30));
        }

        /// <summary>
        /// Writes into this test's temp folder and returns the full path.
        /// </summary>
        private string WriteFile(string name, byte[] data)
        {
            var path = Path.Combine(_folder, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        /// <summary>The OPC UA section of the configuration the server keeps.</summary>
        private JsonElement ReadServerOpcUa() =>
            JsonDocument.Parse(File.ReadAllText(Path.Combine(_server.DataFolder, "configuration.json"))).RootElement.GetProperty("OpcUa");

        /// <summary>
        /// Polls up to 100 times at 20 ms, then asserts so a timeout fails the test.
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
