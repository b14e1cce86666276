/*
 * Exercises the General document's server status, reinitialize, event log and licence pages
 * against the shared test server. Each test opens a fresh workspace through OpenGeneralAsync and
 * takes the piece it needs. WaitFor polls for conditions that change as the status and log update
 * in the background. AnswerBox and AnswerFile register interaction handlers for message boxes and
 * file dialogs for the length of a using scope. FailLoginAsync posts a login with a wrong password
 * over HTTPS, which gives the event log a known new warning.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Avalonia.Headless.XUnit;
using Briretec.Common.Utils;
using Briretec.Mos.Administrator.Mvvm.General.Model;
using Briretec.Mos.Administrator.Mvvm.General.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.License;
using Newtonsoft.Json;
using Xunit;

namespace Briretec.Mos.Administrator.Tests
{
    /// <summary>
    /// J18-J21: the General document (server status, reinitialize, event log, licences).
    /// </summary>
    [Collection(MonServerCollection.NAME)]
    public class MonGeneralTests : IClassFixture<MonTestServer>
    {
        /// <summary>
        /// Class fixture with the server's HTTPS port, OPC UA port and data folder.
        /// </summary>
        private readonly MonTestServer _server;

        public MonGeneralTests(MonTestServer server) => _server = server;

        private async Task<MonGeneralDocumentViewModel> OpenGeneralAsync() =>
            (await MonTestUtils.OpenWorkspaceAsync(_server)).GeneralDocument;

        /// <summary>
        /// Polls up to 200 times at 50 ms, about ten seconds, then asserts so that a timeout fails
        /// the test.
        /// </summary>
        private static async Task WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        /// <summary>A login with a wrong password: the server logs a warning.</summary>
        private async Task FailLoginAsync()
        {
            // Any server certificate is accepted so the request reaches the local HTTPS endpoint
            // whatever its certificate; the response is ignored.
            using var http = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = HttpClientHandler.DangerousAcceptAnyServerCertificateValidator });
            // The Basic credential is the Base64 of "admin:wrong".
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("admin:wrong")));
            await http.PostAsync($"https://localhost:{_server.Port}/api/login", null);
        }

        /// <summary>
        /// The string is split on '|', so one argument can answer a multi-file dialog with several
        /// paths.
        /// </summary>
        private static IDisposable AnswerFile(string path) => MonInteractions.ShowOpenSaveDialog.RegisterHandler(x =>
        {
            x.Input.FileNames = path.Split('|');
            x.SetOutput(MonMessageBoxResult.OK);
        });

        /// <summary>
        /// Hands each message text to the callback before giving the fixed answer.
        /// </summary>
        private static IDisposable AnswerBox(MonMessageBoxResult result, Action<string> message) =>
            MonInteractions.ShowMessageBox.RegisterHandler(x =>
            {
                message(x.Input.Message);
                x.SetOutput(result);
            });

        [AvaloniaFact]
        public async Task Status_ShowsServerStatusPolled()
        {
            var model = (await OpenGeneralAsync()).Model;
            // Waits for the first successful poll, then checks the endpoint, session count, time
            // zone and version agreement.
            await WaitFor(() => model.StatusOk && model.ServerVersion != null);
            var first = model.CurrentTimeUtc;

            Assert.Equal($"opc.tcp://localhost:{_server.OpcUaPort}", model.UaTcpEndpointUrl);
            Assert.True(model.ActualSessionCount >= 1);
            Assert.False(string.IsNullOrEmpty(model.ServerTimeZone));
            Assert.False(model.DifferentVersions);
            // A later server time proves that polling goes on.
            await WaitFor(() => model.CurrentTimeUtc > first);
        }

        [AvaloniaFact]
        public async Task Status_ServerUnreachable_ShowsError()
        {
            var model = (await OpenGeneralAsync()).Model;
            // Port 1 makes the status poll fail until the finally block restores the real port,
            // even when the wait fails. Without it, the workspace would stay pointed at the wrong
            // port.
            model.Client.Port = 1;
            try
            {
                await WaitFor(() => !model.StatusOk && model.StatusError?.StartsWith("The server is unavailable") == true);
            }
            finally
            {
                model.Client.Port = _server.Port;
            }
            // After recovery the error text is the empty string, not null.
            await WaitFor(() => model.StatusOk && model.StatusError == string.Empty);
        }

        [AvaloniaFact]
        public async Task Reinitialize_Yes_RestartsAndReloadsLog()
        {
            var general = await OpenGeneralAsync();
            string question = null;
            using var box = AnswerBox(MonMessageBoxResult.Yes, x => question = x);

            await MonTestUtils.Execute(general.ReinitializeServerCommand);

            Assert.Contains("reinitialize", question);
            var restarts = general.EventLog.Collection.SourceItems.Count(x => x.Model.Message.StartsWith("Server reinitialized"));
            // At least one restart entry, not exactly one, since the shared server's log may
            // already hold earlier ones.
            Assert.True(restarts >= 1);
        }

        [AvaloniaFact]
        public async Task Reinitialize_No_DoesNotRestart()
        {
            var general = await OpenGeneralAsync();
            using var box = AnswerBox(MonMessageBoxResult.No, _ => { });
            // Counts restart entries in the shared MonEventLogModel.Default, which is refreshed
            // after the command so a restart would show.
            int Restarts() => MonEventLogModel.Default.Logs.Count(x => x.Message.StartsWith("Server reinitialized"));
            int before = Restarts();

            await MonTestUtils.Execute(general.ReinitializeServerCommand);
            await MonTestUtils.Execute(general.EventLog.RefreshCommand);

            Assert.Equal(before, Restarts());
        }

        [AvaloniaFact]
        public async Task EventLog_RefreshCountsAndSaves()
        {
            var eventLog = (await OpenGeneralAsync()).EventLog;
            var items = eventLog.Collection.SourceItems;
            int before = items.Count;
            // The failed login leaves a warning in the server log.
            await FailLoginAsync();

            // Two refreshes with a wait between still raise the count by exactly one, so a
            // repeated refresh adds no duplicate entry.
            await MonTestUtils.Execute(eventLog.RefreshCommand);
            await WaitFor(() => eventLog.RefreshCommand.CanExecute(null));
            await MonTestUtils.Execute(eventLog.RefreshCommand);

            Assert.Equal(before + 1, items.Count);
            Assert.Equal(MonLogEventType.Warning, items.Last().Model.MessageType);
            var log = MonEventLogModel.Default;
            // The error, warning and message counters must add up to the number of items shown.
            Assert.Equal(items.Count, log.ErrorsCount + log.WarningsCount + log.MessagesCount);
            Assert.Equal(items.Count(x => x.Model.MessageType == MonLogEventType.Warning), log.WarningsCount);

            var path = Path.Combine(MonTestEnvironment.ConfigHome, "event_log.txt");
            using (AnswerFile(path))
                await MonTestUtils.Execute(eventLog.SaveCommand);
            // The saved file has one line per entry, each starting with its type and a tab.
            var lines = File.ReadAllLines(path);
            Assert.Equal(items.Count, lines.Length);
            Assert.StartsWith("Warning\t", lines.Last());
        }

        [AvaloniaFact]
        public async Task EventLog_SaveFails_ShowsError()
        {
            var eventLog = (await OpenGeneralAsync()).EventLog;
            string error = null;
            using var box = AnswerBox(MonMessageBoxResult.OK, x => error = x);
            // A file in a folder that does not exist makes the save fail with an error message.
            using var file = AnswerFile(Path.Combine(MonTestEnvironment.ConfigHome, "missing", "log.txt"));

            await MonTestUtils.Execute(eventLog.SaveCommand);

            Assert.StartsWith("Failed to save the file", error);
        }

        [AvaloniaFact]
        public async Task Licenses_UploadRefusedAndSaveDeviceId()
        {
            var licenses = (await OpenGeneralAsync()).Licenses;
            // Two files with text that is not a licence are refused. One message names each of
            // them, followed by " - ", and no licence is added.
            Assert.Empty(licenses.Collection.SourceItems);
            var a = Path.Combine(MonTestEnvironment.ConfigHome, "a.lx2");
            var b = Path.Combine(MonTestEnvironment.ConfigHome, "b.lx2");
            File.WriteAllText(a, "licence a");
            File.WriteAllText(b, "licence b");
            string message = null;
            using (AnswerBox(MonMessageBoxResult.OK, x => message = x))
            using (AnswerFile(a + "|" + b))
                await MonTestUtils.Execute(licenses.UploadLicenseCommand);

            Assert.Contains("a.lx2 - ", message);
            Assert.Contains("b.lx2 - ", message);
            Assert.Empty(licenses.Collection.SourceItems);

            var dd = Path.Combine(MonTestEnvironment.ConfigHome, "my_device.dd");
            using (AnswerFile(dd))
                await MonTestUtils.Execute(licenses.SaveDeviceIdCommand);
            // The saved device identity file is JSON whose Hash must equal the licence manager's
            // DeviceId.
            var deviceId = JsonConvert.DeserializeObject<MonDeviceId>(File.ReadAllText(dd), MonJsonUtils.CreateDefaultSettings());
            Assert.Equal(MonLicenseManagerModel.Default.DeviceId, deviceId.Hash);
        }

        [AvaloniaFact]
        public async Task Licenses_UnreadableFile_ShowsErrorAndStops()
        {
            var licenses = (await OpenGeneralAsync()).Licenses;
            var missing = Path.Combine(MonTestEnvironment.ConfigHome, "missing.lx2");
            string error = null;
            using var box = AnswerBox(MonMessageBoxResult.OK, x => error = x);
            using var file = AnswerFile(missing);

            await MonTestUtils.Execute(licenses.UploadLicenseCommand);

            // Uploading a file that does not exist shows a read error naming the path.
            Assert.StartsWith($"Failed to read the file {missing}", error);
        }
    }
}
