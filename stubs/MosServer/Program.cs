// Stand-in for the maker's data server: a plain HTTPS server on loopback that keeps a configuration,
// users, an event log and a value table, so that mosadmin's client code runs for real on this machine.
//
// Usage: MosServer [--urls https://localhost:5501] [--data ./mosserver-data] [--admin-password admin] [--opcua-port 4840]
//   --urls            one or more loopback HTTPS URLs separated by ';' (default https://localhost:5501).
//   --data            data folder: configuration.json, server.pfx (self-signed certificate, made on first start).
//   --admin-password  password of the super user "admin" written on the first start (default "admin").
//   --opcua-port      port of the OPC UA stand-in routes, instead of the configuration's (0: none).
// The OPC UA stand-in routes are also served on the OPC UA port read from the configuration (OpcUa.TcpPort,
// default 4840) at start.
//
// Authentication: every /api call carries HTTP Basic credentials of an enabled user of the configuration
// (Security.Users[]: Id, Enabled, PasswordHash). POST /api/login checks them, opens a session (the answer's
// SessionId, sent back as header X-Mon-Session) and logs the login; POST /api/logout closes it. The session
// only counts the connected clients (status); it never replaces the credentials.
//
// HTTP API (JSON bodies, Newtonsoft, TypeNameHandling.Auto; errors answer { "Message": ... } with 4xx/5xx):
//   POST /api/login, POST /api/logout
//   GET  /api/config                -> { Revision, Configuration }      (configuration as JSON object)
//   POST /api/config/sync           <- { Revision, Configuration }  -> MonUpdateDataResponse (409 if Revision is stale)
//   GET  /api/config/file           -> the configuration file's bytes (download)
//   PUT  /api/config/file           <- configuration file bytes (upload; replaces the configuration)
//   GET  /api/eventlog?mode=First|New&after=<ISO time>                 -> MonEventLogResponse
//   GET  /api/runtimeinfo           -> MonGetRuntimeInfoResponse (device id, no licence)
//   POST /api/licenses              <- string[] licence files     -> MonUploadLicenseResponse (always refused)
//   POST /api/restart               reloads the configuration file, clears the value table
//   GET  /api/systeminfo            -> MonGetSystemInfoResponse (time zones)
//   GET  /api/status                -> MonGetStatusResponse (counts from the configuration)
//   POST /api/values/read           <- MonReadValueRequest  -> MonReadValueResponse (once per 0.5 s update cycle)
//   POST /api/values/write          <- MonWriteValueRequest -> MonWriteValueResponse
//   /opcua/...                      the OPC UA stand-in routes (MonOpcUaEndpoints.cs)
using System.Net;
using System.Text;
using Briretec.Common.Utils;
using Briretec.Mos.Core.Client;
using Briretec.Mos.Core.Interaction;
using Briretec.Mos.Interactions;
using MosServer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

string urls = "https://localhost:5501";
string dataFolder = "mosserver-data";
string adminPassword = "admin";
int? opcUaPort = null;
for (int i = 0; i + 1 < args.Length; i += 2)
{
    switch (args[i])
    {
        case "--urls": urls = args[i + 1]; break;
        case "--data": dataFolder = args[i + 1]; break;
        case "--admin-password": adminPassword = args[i + 1]; break;
        case "--opcua-port": opcUaPort = int.Parse(args[i + 1]); break;
        default: Console.Error.WriteLine($"Unknown option {args[i]}"); return 2;
    }
}

var state = new MonServerState(Path.GetFullPath(dataFolder), adminPassword, opcUaPort);
var certificate = MonServerCertificate.LoadOrCreate(Path.Combine(state.DataFolder, "server.pfx"));

var builder = WebApplication.CreateBuilder();
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.ConfigureKestrel(kestrel =>
{
    foreach (var url in urls.Split(';', StringSplitOptions.RemoveEmptyEntries))
    {
        var uri = new Uri(url);
        if (uri.Scheme != "https")
            throw new ArgumentException($"Only https URLs are served: {url}");
        if (uri.IsLoopback && uri.Host == "localhost")
            kestrel.ListenLocalhost(uri.Port, l => l.UseHttps(certificate));
        else if (IPAddress.TryParse(uri.Host, out var address) && IPAddress.IsLoopback(address))
            kestrel.Listen(address, uri.Port, l => l.UseHttps(certificate));
        else
            throw new ArgumentException($"Only loopback URLs are served: {url}");
    }
    if (state.OpcUaPort > 0 && !urls.Contains(":" + state.OpcUaPort))
        kestrel.ListenLocalhost(state.OpcUaPort, l => l.UseHttps(certificate));
});

var app = builder.Build();
var jsonSettings = MonServerRoutes.CreateJsonSettings();

IResult Json(object value, int status = 200) =>
    Results.Text(JsonConvert.SerializeObject(value, jsonSettings), "application/json", Encoding.UTF8, status);

IResult Error(int status, string message) => Json(new MonErrorResponse { Message = message }, status);

async Task<T> ReadBody<T>(HttpRequest request)
{
    using var reader = new StreamReader(request.Body, Encoding.UTF8);
    return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync(), jsonSettings);
}

// Every /api call must carry the Basic credentials of an enabled user.
app.Use(async (context, next) =>
{
    if (context.Request.Path.StartsWithSegments("/api"))
    {
        string user = MonServerState.CheckBasic(context.Request.Headers.Authorization, state.CheckUser);
        if (user == null)
        {
            state.Log(MonLogEventType.Warning, $"Login failed from {context.Connection.RemoteIpAddress} ({context.Request.Path}).");
            await Error(401, "Login failed: unknown user name, wrong password or disabled user.").ExecuteAsync(context);
            return;
        }
        context.Items["user"] = user;
    }
    await next();
});

string User(HttpContext c) => (string)c.Items["user"];

app.MapPost(MonServerRoutes.LOGIN, (HttpContext c) =>
{
    state.Log(MonLogEventType.Information, $"User '{User(c)}' logged in from {c.Connection.RemoteIpAddress}.");
    return Json(new { SessionId = state.OpenSession(User(c)) });
});

app.MapPost(MonServerRoutes.LOGOUT, (HttpContext c) =>
{
    state.CloseSession(c.Request.Headers[MonServerRoutes.SESSION_HEADER]);
    state.Log(MonLogEventType.Information, $"User '{User(c)}' logged out.");
    return Json(new { });
});

app.MapGet(MonServerRoutes.CONFIG, () =>
{
    var (revision, config) = state.GetConfiguration();
    return Json(new JObject { ["Revision"] = revision, ["Configuration"] = config });
});

app.MapPost(MonServerRoutes.CONFIG_SYNC, async Task<IResult> (HttpContext c) =>
{
    var body = await ReadBody<JObject>(c.Request);
    if (body?["Configuration"] is not JObject config)
        return Error(400, "The request holds no configuration.");
    var (status, response) = state.Synchronize(body.Value<int>("Revision"), config, User(c));
    return status == 409 ? Error(409, "The server's configuration was changed by another session.") : Json(response);
});

app.MapGet(MonServerRoutes.CONFIG_FILE, (HttpContext c) =>
{
    state.Log(MonLogEventType.Information, $"User '{User(c)}' downloaded the configuration.");
    return Results.Bytes(state.GetConfigurationFile(), "application/json");
});

app.MapPut(MonServerRoutes.CONFIG_FILE, async Task<IResult> (HttpContext c) =>
{
    using var ms = new MemoryStream();
    await c.Request.Body.CopyToAsync(ms);
    string error = state.Upload(ms.ToArray(), User(c));
    return error == null ? Json(new { }) : Error(400, error);
});

app.MapGet(MonServerRoutes.EVENT_LOG, (string mode, DateTime? after) =>
    Json(new MonEventLogResponse { Events = state.GetEvents(mode == nameof(MonEventLogRequestMode.New) ? after : null) }));

app.MapGet(MonServerRoutes.RUNTIME_INFO, () => Json(state.GetRuntimeInfo()));

app.MapPost(MonServerRoutes.LICENSES, async Task<IResult> (HttpContext c) =>
    Json(state.RefuseLicenses(await ReadBody<string[]>(c.Request) ?? Array.Empty<string>(), User(c))));

app.MapPost(MonServerRoutes.RESTART, (HttpContext c) =>
{
    string error = state.Restart(User(c));
    return error == null ? Json(new { }) : Error(500, error);
});

app.MapGet(MonServerRoutes.SYSTEM_INFO, () => Json(state.GetSystemInfo()));

app.MapGet(MonServerRoutes.STATUS, () => Json(state.GetStatus()));

// Values are answered once per update cycle (half a second), as a server that polls its devices does;
// the admin's monitoring loop reads again as soon as an answer arrives.
app.MapPost(MonServerRoutes.READ_VALUES, async Task<IResult> (HttpContext c) =>
{
    var request = await ReadBody<MonReadValueRequest>(c.Request);
    await Task.Delay(500, c.RequestAborted);
    return Json(state.ReadValues(request));
});

app.MapPost(MonServerRoutes.WRITE_VALUES, async Task<IResult> (HttpContext c) =>
    Json(state.WriteValues(await ReadBody<MonWriteValueRequest>(c.Request), User(c))));

app.MapMonOpcUa(() => state.GetConfiguration().Configuration, certificate, state.CheckUser);

state.Log(MonLogEventType.Information, $"Server started (data folder {state.DataFolder}).");
Console.WriteLine($"Stand-in data server listening on {urls} (OPC UA routes also on port {state.OpcUaPort}); data folder {state.DataFolder}");
app.Run();
return 0;
