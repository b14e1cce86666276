// Stand-in for the maker's data server: its configuration, users, event log, sessions and value table.
using System.Net.Http.Headers;
using System.Text;
using Briretec.Common.Utils;
using Briretec.Mos.Core.Client;
using Briretec.Mos.Client.Data;
using Briretec.Mos.Client.Runtime;
using Briretec.Mos.Core.Interaction;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.ServerManagement.Runtime;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.License.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MosServer
{
    /// <summary>
    /// Everything the stand-in server keeps. The configuration is a JSON object with the sections
    /// Security, Devices, Tags, Stores, TimeSeries, Scripts and OpcUa (the serialized managers of
    /// the client's object model); it lives in configuration.json of the data folder. Each change
    /// of the configuration raises <see cref="_revision"/>, so a sync based on an older copy is refused.
    /// </summary>
    public class MonServerState
    {
        /// <summary>
        /// Status code of a value that was never written: no device is attached to this server.
        /// </summary>
        public const uint STATUS_BAD_NO_DEVICE = 0x808A0000;

        private const int MAX_EVENTS = 2000;
        private static readonly string[] Sections = { "Security", "Devices", "Tags", "Stores", "TimeSeries", "Scripts", "OpcUa" };

        private readonly object _lock = new();
        private readonly string _configPath;
        private readonly List<EventLogItem> _events = new();
        private readonly Dictionary<string, (object Value, DateTime Time)> _values = new();
        private readonly Dictionary<string, string> _sessions = new();
        private readonly DateTime _startTimeUtc = DateTime.UtcNow;
        private JObject _config;
        private int _revision;

        public MonServerState(string dataFolder, string adminPassword, int? opcUaPort = null)
        {
            DataFolder = dataFolder;
            Directory.CreateDirectory(dataFolder);
            _configPath = Path.Combine(dataFolder, "configuration.json");
            if (!File.Exists(_configPath))
            {
                var role = new JObject { ["ID"] = "Administrators", ["IsSuperRole"] = true };
                var user = new JObject { ["ID"] = "admin", ["Enabled"] = true, ["IsSuperUser"] = true, ["PasswordHash"] = MonPasswordHash.Create(adminPassword), ["Roles"] = new JArray("Administrators") };
                var config = new JObject { ["Security"] = new JObject { ["Roles"] = new JArray(role), ["Users"] = new JArray(user) } };
                File.WriteAllText(_configPath, config.ToString(Formatting.Indented));
            }
            _config = JObject.Parse(File.ReadAllText(_configPath));
            OpcUaPort = opcUaPort ?? (int?)_config.SelectToken("OpcUa.TcpPort") ?? 4840;
            DeviceId = MonDeviceIdUtils.GetLocalDeviceId().Hash;
        }

        public string DataFolder { get; }

        /// <summary>
        /// Port of the OPC UA routes, read from the configuration at start.
        /// </summary>
        public int OpcUaPort { get; }

        /// <summary>
        /// Device id of this machine (hex), what licences would be bound to.
        /// </summary>
        public string DeviceId { get; }

        ////////////////////////////////////////////////////////////////////////////////
        #region Users and sessions

        /// <summary>
        /// True when the configuration holds an enabled user with that id and password.
        /// </summary>
        public bool CheckUser(string userName, string password)
        {
            lock (_lock)
            {
                return GetUsers(_config).Any(u => string.Equals(UserId(u), userName, StringComparison.Ordinal)
                                                  && (bool?)u["Enabled"] != false
                                                  && MonPasswordHash.Verify(password, (string)u["PasswordHash"]));
            }
        }

        /// <summary>
        /// Returns the user name of a valid "Basic" authorization header, or null.
        /// </summary>
        public static string CheckBasic(string header, Func<string, string, bool> checkUser)
        {
            if (!AuthenticationHeaderValue.TryParse(header, out var value) || value.Scheme != "Basic" || value.Parameter == null)
                return null;
            try
            {
                string text = Encoding.UTF8.GetString(Convert.FromBase64String(value.Parameter));
                int colon = text.IndexOf(':');
                if (colon < 0) return null;
                string user = text[..colon];
                return checkUser(user, text[(colon + 1)..]) ? user : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        public string OpenSession(string user)
        {
            string id = Guid.NewGuid().ToString("N");
            lock (_lock) _sessions[id] = user;
            return id;
        }

        public void CloseSession(string id)
        {
            lock (_lock) _sessions.Remove(id ?? string.Empty);
        }

        private static IEnumerable<JObject> GetUsers(JObject config)
        {
            JToken users = config.SelectToken("Security.Users");
            if (users is JObject wrapped) users = wrapped["$values"];
            return users is JArray array ? array.OfType<JObject>() : Enumerable.Empty<JObject>();
        }

        private static string UserId(JObject user)
        {
            JToken id = user["Id"] ?? user["ID"];
            return id is JObject o ? (string)(o["Text"] ?? o["Value"]) : (string)id;
        }

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region Configuration

        public (int Revision, JObject Configuration) GetConfiguration()
        {
            lock (_lock) return (_revision, (JObject)_config.DeepClone());
        }

        public byte[] GetConfigurationFile()
        {
            lock (_lock) return Encoding.UTF8.GetBytes(_config.ToString(Formatting.Indented));
        }

        /// <summary>
        /// Stores a configuration synchronized by a client. Refused with 409 when the client's copy
        /// is older than the server's; rejected when no enabled user with a password would be left.
        /// </summary>
        public (int Status, MonUpdateDataResponse Response) Synchronize(int revision, JObject config, string user)
        {
            lock (_lock)
            {
                if (revision != _revision)
                {
                    Log(MonLogEventType.Warning, $"Sync of user '{user}' refused: the configuration was changed by another session.");
                    return (409, null);
                }
                int changed = Sections.Count(s => !JToken.DeepEquals(_config[s], config[s]));
                string error = CheckConfiguration(config);
                if (error != null)
                {
                    Log(MonLogEventType.Error, $"Sync of user '{user}' rejected: {error}");
                    return (200, new MonUpdateDataResponse { Result = MonUpdateDataResult.Rejected, Total = Math.Max(changed, 1), BadIndices = new[] { 0 }, Messages = new[] { error } });
                }
                Store(config);
                Log(MonLogEventType.Information, $"User '{user}' synchronized the configuration ({changed} section(s) changed).");
                return (200, new MonUpdateDataResponse { Result = MonUpdateDataResult.Ok, Total = changed, Revision = _revision, BadIndices = Array.Empty<int>(), Messages = Array.Empty<string>() });
            }
        }

        /// <summary>
        /// Replaces the configuration with an uploaded file; returns an error text or null.
        /// </summary>
        public string Upload(byte[] data, string user)
        {
            JObject config;
            try
            {
                config = JObject.Parse(Encoding.UTF8.GetString(data));
            }
            catch (JsonException ex)
            {
                Log(MonLogEventType.Error, $"Configuration upload of user '{user}' refused: {ex.Message}");
                return "The file is not a configuration: " + ex.Message;
            }
            lock (_lock)
            {
                string error = CheckConfiguration(config);
                if (error != null)
                {
                    Log(MonLogEventType.Error, $"Configuration upload of user '{user}' refused: {error}");
                    return error;
                }
                Store(config);
                Log(MonLogEventType.Information, $"User '{user}' uploaded a configuration.");
                return null;
            }
        }

        /// <summary>
        /// Reloads the configuration from its file and clears the value table.
        /// </summary>
        public string Restart(string user)
        {
            lock (_lock)
            {
                try
                {
                    _config = JObject.Parse(File.ReadAllText(_configPath));
                }
                catch (Exception ex)
                {
                    Log(MonLogEventType.Error, $"Restart failed: {ex.Message}");
                    return "The configuration could not be reloaded: " + ex.Message;
                }
                _revision++;
                _values.Clear();
                Log(MonLogEventType.Information, $"Server reinitialized by user '{user}': configuration reloaded, values cleared.");
                return null;
            }
        }

        private static string CheckConfiguration(JObject config)
        {
            return GetUsers(config).Any(u => (bool?)u["Enabled"] != false && !string.IsNullOrEmpty((string)u["PasswordHash"]))
                ? null
                : "The configuration must keep at least one enabled user with a password.";
        }

        private void Store(JObject config)
        {
            string temp = _configPath + ".tmp";
            File.WriteAllText(temp, config.ToString(Formatting.Indented));
            File.Move(temp, _configPath, true);
            _config = config;
            _revision++;
        }

        /// <summary>
        /// Counts the objects whose "$kind" marker has the given value, anywhere in the document.
        /// </summary>
        private static int Count(JToken token, string kind) => token switch
        {
            JObject o => ((string)o["$kind"] == kind ? 1 : 0) + o.Properties().Sum(p => Count(p.Value, kind)),
            JArray a => a.Sum(x => Count(x, kind)),
            _ => 0
        };

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region Event log, status, system and runtime info, licences

        public void Log(MonLogEventType type, string message)
        {
            lock (_lock)
            {
                // Strictly increasing times, so "events after the last one seen" never skips one.
                DateTime now = DateTime.UtcNow;
                if (_events.Count > 0 && now <= _events[^1].UtcDateTime) now = _events[^1].UtcDateTime.AddTicks(1);
                _events.Add(new EventLogItem { UtcDateTime = now, EventType = type, Source = "Server", Message = message });
                if (_events.Count > MAX_EVENTS) _events.RemoveAt(0);
            }
            Console.WriteLine($"{type}: {message}");
        }

        public EventLogItem[] GetEvents(DateTime? afterUtc)
        {
            lock (_lock) return _events.Where(e => afterUtc == null || e.UtcDateTime > afterUtc.Value.ToUniversalTime()).ToArray();
        }

        public MonGetStatusResponse GetStatus()
        {
            lock (_lock)
            {
                var local = TimeZoneInfo.Local;
                return new MonGetStatusResponse
                {
                    StartTimeUtc = _startTimeUtc,
                    CurrentTimeUtc = DateTime.UtcNow,
                    LocalTimeZone = new MonTimeZoneInfo(IanaId(local), local.DisplayName),
                    ServerVersion = typeof(MonServerRoutes).Assembly.GetName().Version,
                    ServerUid = new Guid(Convert.FromHexString(DeviceId)[..16]),
                    UaTcpUrl = $"opc.tcp://localhost:{OpcUaPort}",
                    UaTcpIsRunning = OpcUaPort > 0,
                    ActualSessionCount = _sessions.Count,
                    NumberOfTags = Count(_config, "tag"),
                    NumberOfDevices = Count(_config, "device"),
                    NumberOfTimeSeries = Count(_config, "timeseries"),
                    NumberOfExpressions = Count(_config, "expression"),
                    NumberOfStores = Count(_config, "store"),
                };
            }
        }

        public MonGetSystemInfoResponse GetSystemInfo() => new()
        {
            SystemTimeZones = TimeZoneInfo.GetSystemTimeZones().Select(z => new MonTimeZoneInfo(IanaId(z), z.DisplayName)).ToArray()
        };

        public MonGetRuntimeInfoResponse GetRuntimeInfo() => new()
        {
            RuntimeInfos = new MonRuntimeInfo[] { new MonRuntimeServerManagerInfo { DeviceId = DeviceId, Licenses = Array.Empty<MonLicenseInfo>() } }
        };

        /// <summary>
        /// Every licence is refused: this server has no licence check that could accept one.
        /// </summary>
        public MonUploadLicenseResponse RefuseLicenses(string[] files, string user)
        {
            const string reason = "Licence refused: the stand-in server accepts no licence.";
            for (int i = 0; i < files.Length; i++)
                Log(MonLogEventType.Warning, $"Licence file {i + 1} of {files.Length} uploaded by user '{user}' was refused.");
            return new MonUploadLicenseResponse
            {
                IsOk = files.Length == 0,
                States = files.Select(_ => false).ToArray(),
                Messages = files.Select(_ => reason).ToArray()
            };
        }

        private static string IanaId(TimeZoneInfo zone) =>
            !zone.HasIanaId && TimeZoneInfo.TryConvertWindowsIdToIanaId(zone.Id, out string iana) ? iana : zone.Id;

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region Values

        public MonReadValueResponse ReadValues(MonReadValueRequest request)
        {
            lock (_lock)
            {
                return new MonReadValueResponse
                {
                    Values = (request?.Paths ?? Array.Empty<string>()).Select(p => _values.TryGetValue(p ?? string.Empty, out var v)
                        ? new MonReadValueResult { ActualValue = v.Value, SourceValue = v.Value, StatusCode = 0, UtcTime = v.Time }
                        : new MonReadValueResult { StatusCode = STATUS_BAD_NO_DEVICE, UtcTime = DateTime.UtcNow }).ToArray()
                };
            }
        }

        public MonWriteValueResponse WriteValues(MonWriteValueRequest request, string user)
        {
            if (string.IsNullOrEmpty(request?.Path))
                return new MonWriteValueResponse { Results = Array.Empty<MonWriteValueResult>() };
            lock (_lock) _values[request.Path] = (request.Value, DateTime.UtcNow);
            Log(MonLogEventType.Information, $"User '{user}' wrote a value to {request.Path}.");
            return new MonWriteValueResponse { Results = new[] { new MonWriteValueResult { StatusCode = 0 } } };
        }

        #endregion
    }
}
