// Stand-in for the maker's client library: the HTTP routes of the server API, shared by client and server.
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Client
{
    /// <summary>
    /// Routes of the server's HTTP API and the JSON settings both sides use for its bodies.
    /// </summary>
    public static class MonServerRoutes
    {
        public const string LOGIN = "/api/login";
        public const string LOGOUT = "/api/logout";
        public const string CONFIG = "/api/config";
        public const string CONFIG_SYNC = "/api/config/sync";
        public const string CONFIG_FILE = "/api/config/file";
        public const string EVENT_LOG = "/api/eventlog";
        public const string RUNTIME_INFO = "/api/runtimeinfo";
        public const string LICENSES = "/api/licenses";
        public const string RESTART = "/api/restart";
        public const string SYSTEM_INFO = "/api/systeminfo";
        public const string STATUS = "/api/status";
        public const string READ_VALUES = "/api/values/read";
        public const string WRITE_VALUES = "/api/values/write";

        /// <summary>
        /// Header carrying the session id answered by <see cref="LOGIN"/>.
        /// </summary>
        public const string SESSION_HEADER = "X-Mon-Session";

        /// <summary>
        /// Type names only where the declared type is not the actual one (values, runtime infos);
        /// dates as UTC.
        /// </summary>
        public static JsonSerializerSettings CreateJsonSettings() => new()
        {
            TypeNameHandling = TypeNameHandling.Auto,
            DateTimeZoneHandling = DateTimeZoneHandling.Utc,
        };
    }
}
