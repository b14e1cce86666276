// Stand-in for the maker's client library: the connection of the admin to a data server.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Briretec.Common.Utils;
using Briretec.Mos.Client.Data;
using Briretec.Mos.Client.ObjectModel;
using Briretec.Mos.Client.Runtime;
using Briretec.Mos.Core.Certificates;
using Briretec.Mos.Core.Client;
using Briretec.Mos.Core.Client.Utils;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Errors;
using Briretec.Mos.Core.Interaction;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.OpcUa;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Stores;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Core.Transactions;
using Newtonsoft.Json.Linq;

namespace Briretec.Mos.Client
{
    /// <summary>
    /// Client of the data server over HTTPS (the server API of <see cref="MonServerRoutes"/>, Basic
    /// credentials). It is the context of the object model: <see cref="ConnectAsync"/> loads the
    /// server's configuration into the managers, <see cref="SynchronizeAsync"/> sends it back.
    /// Every command raises <see cref="BeforeExecuteCommand"/> and <see cref="AfterExecuteCommand"/>;
    /// a failed command is reported there, and thrown only when its throwOnError argument is true
    /// (an empty answer is returned otherwise). <see cref="SynchronizeAsync"/> and
    /// <see cref="TestConnectionAsync"/> always throw.
    /// </summary>
    public class MonClient : MonTrackingObject, IMonContext
    {
        /// <summary>
        /// Server certificates accepted in this process ("host|thumbprint"; by the user or because
        /// the host is a loopback name), so later connections to that host with it do not ask again.
        /// </summary>
        private static readonly ConcurrentDictionary<string, bool> AcceptedCertificates = new(StringComparer.OrdinalIgnoreCase);

        private readonly List<IMonManager> _managers = new();
        private string _sessionId;
        private int _revision;
        private string _certificateError;
        private MonCertificateValidationEventArgs _certificatePrompt;
        private bool _isConnected;

        public MonClient()
        {
            ChangeTracker = new MonChangeTracker();
            RegisterChildCollection(_managers);
            SocketHandler = new SocketsHttpHandler
            {
                PooledConnectionLifetime = TimeSpan.FromMinutes(5),
                SslOptions = new SslClientAuthenticationOptions { RemoteCertificateValidationCallback = ValidateServerCertificate }
            };
        }

        ////////////////////////////////////////////////////////////////////////////////
        #region Events

        public event EventHandler<MonClientBeforeExecuteCommandEventArgs> BeforeExecuteCommand;

        public event EventHandler<MonClientAfterExecuteCommandEventArgs> AfterExecuteCommand;

        public event EventHandler<MonClientDataLoadedEventArgs> DataLoaded;

        public event EventHandler<MonProgressReportArgs> ProgressReported;

        /// <summary>
        /// Raised (on a worker thread) when the server's certificate is not trusted by the system.
        /// The handler decides through <see cref="MonCertificateValidationEventArgs.Accept"/> (and
        /// <see cref="MonCertificateValidationEventArgs.Error"/> for a refusal) and must set its
        /// <see cref="MonCertificateValidationEventArgs.Signal"/>; the connection waits for it. With no
        /// handler, only a certificate of this machine (loopback host) or one accepted before is taken.
        /// </summary>
        public event EventHandler<MonCertificateValidationEventArgs> ServerCertificateValidatingForAsync;

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region Connection settings

        public string Host { get; set; } = "localhost";

        public int Port { get; set; } = MonConnectionData.DEFAULT_PORT;

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Timeout of one server call in milliseconds.
        /// </summary>
        public int Timeout { get; set; } = 15000;

        /// <summary>
        /// Version of this client library, sent to the server with each call.
        /// </summary>
        public Version ClientVersion => typeof(MonClient).Assembly.GetName().Version;

        /// <summary>
        /// Handler of every HTTPS connection of this client (also lent to <see cref="MonServerProxy"/>
        /// calls), with the server certificate check of this client.
        /// </summary>
        public SocketsHttpHandler SocketHandler { get; }

        /// <summary>
        /// A copy of the current connection settings.
        /// </summary>
        public MonConnectionData ConnectionData => new() { Host = Host, Port = Port, Username = UserName, Password = Password, Timeout = Timeout };

        /// <summary>
        /// The server object whose runtime information holds the device id and the licences.
        /// </summary>
        public string ServerManager => "ServerManager";

        public bool IsConnected
        {
            get => _isConnected;
            private set { if (_isConnected != value) { _isConnected = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// Writes a line to the program's log; derived clients tag it with the connection.
        /// </summary>
        public virtual void Log(object source, string message, MonLogEventType type)
        {
            MonLogUtils.AddEventToLog(source?.GetType().Name ?? nameof(MonClient), message, type);
        }

        /// <summary>
        /// Whether objects created through this context get alphanumeric ids.
        /// </summary>
        public virtual bool ShouldGenerateAlphanumericId => false;

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region Context (object model)

        public override MonObjectType ObjectType => MonObjectType.Context;

        public override MonIdBase GetId() => new MonTextId($"{Host}:{Port}");

        public MonChangeTracker ChangeTracker { get; }

        public MonSecurityManager SecurityManager { get; private set; }

        public MonDeviceManager DeviceManager { get; private set; }

        public MonTagManager TagManager { get; private set; }

        public MonStoreManager StoreManager { get; private set; }

        public MonTimeSeriesManager TimeSeriesManager { get; private set; }

        public MonScriptManager ScriptManager { get; private set; }

        public MonOpcUaManager OpcUaManager { get; private set; }

        /// <summary>
        /// Loads a configuration document into the managers: new managers on the first load, the
        /// content moved into the existing ones on a reload (see <see cref="IMonReloadableManager"/>).
        /// </summary>
        private void LoadConfiguration(JObject config)
        {
            bool isReload = _managers.Count > 0;
            using (ChangeTracker.Suspend())
            {
                SecurityManager = Load(SecurityManager, config, MonConfigurationSerializer.SECURITY);
                DeviceManager = Load(DeviceManager, config, MonConfigurationSerializer.DEVICES);
                TagManager = Load(TagManager, config, MonConfigurationSerializer.TAGS);
                StoreManager = Load(StoreManager, config, MonConfigurationSerializer.STORES);
                TimeSeriesManager = Load(TimeSeriesManager, config, MonConfigurationSerializer.TIME_SERIES);
                ScriptManager = Load(ScriptManager, config, MonConfigurationSerializer.SCRIPTS);
                OpcUaManager = Load(OpcUaManager, config, MonConfigurationSerializer.OPC_UA);
            }
            ChangeTracker.Clear();
            DataLoaded?.Invoke(this, new MonClientDataLoadedEventArgs(isReload));
        }

        private T Load<T>(T current, JObject config, string section) where T : class, IMonManager, new()
        {
            T loaded = MonConfigurationSerializer.ReadSection<T>(config, section);
            if (current is IMonReloadableManager reloadable)
            {
                reloadable.ReplaceContent(loaded);
                return current;
            }
            if (current is MonTrackingObject old)
            {
                old.Detach();
                _managers.Remove(current);
            }
            if (loaded is MonTrackingObject attached)
                attached.Attach(this, _managers);
            _managers.Add(loaded);
            return loaded;
        }

        private JObject SaveConfiguration() => new()
        {
            [MonConfigurationSerializer.SECURITY] = MonConfigurationSerializer.WriteSection(SecurityManager),
            [MonConfigurationSerializer.DEVICES] = MonConfigurationSerializer.WriteSection(DeviceManager),
            [MonConfigurationSerializer.TAGS] = MonConfigurationSerializer.WriteSection(TagManager),
            [MonConfigurationSerializer.STORES] = MonConfigurationSerializer.WriteSection(StoreManager),
            [MonConfigurationSerializer.TIME_SERIES] = MonConfigurationSerializer.WriteSection(TimeSeriesManager),
            [MonConfigurationSerializer.SCRIPTS] = MonConfigurationSerializer.WriteSection(ScriptManager),
            [MonConfigurationSerializer.OPC_UA] = MonConfigurationSerializer.WriteSection(OpcUaManager),
        };

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region Commands

        /// <summary>
        /// Logs in, loads the server's configuration into the managers and raises <see cref="DataLoaded"/>.
        /// </summary>
        public Task ConnectAsync(CancellationToken cancellationToken, bool throwOnError = false) =>
            RunAsync("Connect", throwOnError, false, async () =>
            {
                ReportProgress($"Logging in to {Host}:{Port}...");
                _sessionId = (await CallAsync<JObject>(HttpMethod.Post, MonServerRoutes.LOGIN, null, cancellationToken)).Value<string>("SessionId");
                ReportProgress("Loading the configuration...");
                await LoadFromServerAsync(cancellationToken);
                IsConnected = true;
                Log(this, $"Connected to {Host}:{Port}.", MonLogEventType.Information);
                return true;
            });

        /// <summary>
        /// Ends the session on the server (without waiting for it) and marks the client disconnected.
        /// </summary>
        public void Disconnect()
        {
            BeforeExecuteCommand?.Invoke(this, new MonClientBeforeExecuteCommandEventArgs("Disconnect"));
            string session = Interlocked.Exchange(ref _sessionId, null);
            if (session != null)
            {
                _ = Task.Run(async () =>
                {
                    try
                    {
                        await MonHttpUtils.SendAsync(SocketHandler, HttpMethod.Post, Host, Port, MonServerRoutes.LOGOUT, UserName, Password, null, Timeout, ClientVersion, session, CancellationToken.None);
                    }
                    catch (MonServerException)
                    {
                    }
                });
            }
            IsConnected = false;
            AfterExecuteCommand?.Invoke(this, new MonClientAfterExecuteCommandEventArgs("Disconnect", null));
        }

        /// <summary>
        /// Logs in and out again; throws with a readable message when that fails.
        /// </summary>
        public Task TestConnectionAsync(CancellationToken cancellationToken) =>
            RunAsync("TestConnection", true, false, async () =>
            {
                var login = await CallAsync<JObject>(HttpMethod.Post, MonServerRoutes.LOGIN, null, cancellationToken);
                await CallAsync(HttpMethod.Post, MonServerRoutes.LOGOUT, null, cancellationToken, login.Value<string>("SessionId"));
                return true;
            });

        /// <summary>
        /// Sends the whole configuration of the managers to the server. Throws (after reporting it)
        /// <see cref="MonMajorErrorException"/> with <see cref="MonMajorErrorType.DataStructureMismatch"/>
        /// when the server's configuration was changed since it was loaded.
        /// </summary>
        public Task<MonUpdateDataResponse> SynchronizeAsync() =>
            RunAsync("Synchronize", true, null, async () =>
            {
                var request = new JObject { ["Revision"] = _revision, ["Configuration"] = SaveConfiguration() };
                MonUpdateDataResponse response;
                try
                {
                    response = await CallAsync<MonUpdateDataResponse>(HttpMethod.Post, MonServerRoutes.CONFIG_SYNC, request, CancellationToken.None);
                }
                catch (MonServerException ex) when (ex.StatusCode == (int)HttpStatusCode.Conflict)
                {
                    throw new MonMajorErrorException(MonMajorErrorType.DataStructureMismatch, ex.Message);
                }
                if (response.Result == MonUpdateDataResult.Ok)
                {
                    _revision = response.Revision;
                    ChangeTracker.Clear();
                }
                return response;
            });

        /// <summary>
        /// The server's configuration file.
        /// </summary>
        public Task<MonDownloadConfigResponse> DownloadConfigAsync(CancellationToken cancellationToken, bool throwOnError = false) =>
            RunAsync("DownloadConfig", throwOnError, new MonDownloadConfigResponse(), async () =>
                new MonDownloadConfigResponse { Data = await CallAsync(HttpMethod.Get, MonServerRoutes.CONFIG_FILE, null, cancellationToken) });

        /// <summary>
        /// Replaces the server's configuration with a file's content and loads it into the managers.
        /// </summary>
        public Task UploadConfigAsync(byte[] data, CancellationToken cancellationToken, bool throwOnError = false) =>
            RunAsync("UploadConfig", throwOnError, false, async () =>
            {
                await CallAsync(HttpMethod.Put, MonServerRoutes.CONFIG_FILE, data ?? throw new ArgumentNullException(nameof(data)), cancellationToken);
                await LoadFromServerAsync(cancellationToken);
                return true;
            });

        /// <summary>
        /// Events of the server's log: all it keeps (<see cref="MonEventLogRequestMode.First"/>) or
        /// those after <paramref name="lastTime"/> (UTC).
        /// </summary>
        public Task<MonEventLogResponse> GetEventLogAsync(MonEventLogRequestMode mode, DateTime lastTime, CancellationToken cancellationToken, bool throwOnError = false) =>
            RunAsync("GetEventLog", throwOnError, new MonEventLogResponse(), () =>
                CallAsync<MonEventLogResponse>(HttpMethod.Get,
                    $"{MonServerRoutes.EVENT_LOG}?mode={mode}&after={Uri.EscapeDataString(lastTime.ToString("O"))}", null, cancellationToken));

        /// <summary>
        /// Runtime information of server objects (the stand-in server knows the server manager's).
        /// </summary>
        public Task<MonGetRuntimeInfoResponse> GetRuntimeInfoAsync(CancellationToken cancellationToken, bool throwOnError = false, params object[] targets) =>
            RunAsync("GetRuntimeInfo", throwOnError, new MonGetRuntimeInfoResponse(), () =>
                CallAsync<MonGetRuntimeInfoResponse>(HttpMethod.Get, MonServerRoutes.RUNTIME_INFO, null, cancellationToken));

        /// <summary>
        /// Uploads licence files (their text); the answer says per file whether it was accepted.
        /// </summary>
        public Task<MonUploadLicenseResponse> UploadLicenseAsync(string[] licenses, CancellationToken cancellationToken, bool throwOnError = false)
        {
            licenses ??= Array.Empty<string>();
            var failed = new MonUploadLicenseResponse { States = new bool[licenses.Length], Messages = Array.ConvertAll(licenses, _ => "The licence could not be uploaded.") };
            return RunAsync("UploadLicense", throwOnError, failed, () =>
                CallAsync<MonUploadLicenseResponse>(HttpMethod.Post, MonServerRoutes.LICENSES, licenses, cancellationToken));
        }

        /// <summary>
        /// Reinitializes the server: it reloads its configuration file. The loaded data stays;
        /// later syncs are based on the server's new revision.
        /// </summary>
        public Task RestartAsync(CancellationToken cancellationToken, bool throwOnError = false) =>
            RunAsync("Restart", throwOnError, false, async () =>
            {
                await CallAsync(HttpMethod.Post, MonServerRoutes.RESTART, null, cancellationToken);
                _revision = (await CallAsync<JObject>(HttpMethod.Get, MonServerRoutes.CONFIG, null, cancellationToken)).Value<int>("Revision");
                return true;
            });

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region Helpers

        private async Task LoadFromServerAsync(CancellationToken cancellationToken)
        {
            var answer = await CallAsync<JObject>(HttpMethod.Get, MonServerRoutes.CONFIG, null, cancellationToken);
            _revision = answer.Value<int>("Revision");
            LoadConfiguration(answer["Configuration"] as JObject ?? new JObject());
        }

        /// <summary>
        /// Runs a command between the Before and After events; a failure is logged and reported,
        /// then thrown or answered with <paramref name="onError"/>.
        /// </summary>
        private async Task<T> RunAsync<T>(string commandName, bool throwOnError, T onError, Func<Task<T>> command)
        {
            BeforeExecuteCommand?.Invoke(this, new MonClientBeforeExecuteCommandEventArgs(commandName));
            try
            {
                T result = await command();
                AfterExecuteCommand?.Invoke(this, new MonClientAfterExecuteCommandEventArgs(commandName, null));
                return result;
            }
            catch (Exception ex)
            {
                Log(this, $"{commandName} failed: {ex.Message}", MonLogEventType.Error);
                AfterExecuteCommand?.Invoke(this, new MonClientAfterExecuteCommandEventArgs(commandName, ex));
                if (throwOnError) throw;
                return onError;
            }
            finally
            {
                ProgressReported?.Invoke(this, new MonProgressReportArgs(null, true));
            }
        }

        private void ReportProgress(string message) => ProgressReported?.Invoke(this, new MonProgressReportArgs(message, false));

        private async Task<byte[]> CallAsync(HttpMethod method, string path, object content, CancellationToken cancellationToken, string sessionId = null)
        {
            _certificateError = null;
            try
            {
                // Off the calling (UI) thread: the certificate check may wait for the user.
                return await Task.Run(() => MonHttpUtils.SendAsync(SocketHandler, method, Host, Port, path, UserName, Password, content,
                    Timeout, ClientVersion, sessionId ?? _sessionId, cancellationToken), cancellationToken);
            }
            catch (MonServerException) when (_certificateError != null)
            {
                throw new MonCertificateValidationException(_certificateError);
            }
            catch (MonServerException) when (_certificatePrompt is { } prompt)
            {
                // The call timed out while the user answered the certificate prompt: the answer does
                // not count against the timeout, so the call is repeated once it is given.
                _certificatePrompt = null;
                await Task.Run(() => prompt.Signal.Wait());
                if (!prompt.Accept)
                    throw new MonCertificateValidationException(prompt.Error ?? $"The certificate of {Host}:{Port} was rejected.");
                return await CallAsync(method, path, content, cancellationToken, sessionId);
            }
        }

        private async Task<T> CallAsync<T>(HttpMethod method, string path, object content, CancellationToken cancellationToken) =>
            MonHttpUtils.Deserialize<T>(await CallAsync(method, path, content, cancellationToken));

        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
                return true;
            if (certificate == null || (errors & SslPolicyErrors.RemoteCertificateNotAvailable) != 0)
            {
                _certificateError = "The server sent no certificate.";
                return false;
            }
            var serverCertificate = X509CertificateLoader.LoadCertificate(certificate.GetRawCertData());
            string key = $"{Host}|{serverCertificate.Thumbprint}";
            if (AcceptedCertificates.ContainsKey(key))
                return true;

            var handler = ServerCertificateValidatingForAsync;
            if (handler == null)
            {
                bool local = Host == "localhost" || (IPAddress.TryParse(Host, out var address) && IPAddress.IsLoopback(address));
                if (local)
                    AcceptedCertificates[key] = true;
                else
                    _certificateError = $"The certificate of {Host}:{Port} is not trusted.";
                return local;
            }

            var args = _certificatePrompt = new MonCertificateValidationEventArgs(serverCertificate);
            handler(this, args);
            args.Signal.Wait();
            _certificatePrompt = null;
            if (args.Accept)
            {
                AcceptedCertificates[key] = true;
                return true;
            }
            _certificateError = args.Error ?? $"The certificate of {Host}:{Port} was rejected.";
            return false;
        }

        #endregion
    }
}
