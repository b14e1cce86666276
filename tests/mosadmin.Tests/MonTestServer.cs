using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Xunit;

namespace Briretec.Mos.Administrator.Tests
{
    /// <summary>
    /// The stand-in data server (stubs/MosServer) started for a test class on free loopback ports
    /// with a fresh data folder; the super user is admin / admin.
    /// </summary>
    public sealed class MonTestServer : IDisposable
    {
        private readonly Process _process;

        public MonTestServer()
        {
            Port = GetFreePort();
            OpcUaPort = GetFreePort();
            DataFolder = Path.Combine(MonTestEnvironment.ConfigHome, "server-" + Port);
            var server = Path.Combine(AppContext.BaseDirectory, "MosServer.dll");
            _process = Process.Start(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { server, "--urls", $"https://localhost:{Port}", "--data", DataFolder, "--opcua-port", OpcUaPort.ToString() },
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            _process.OutputDataReceived += (_, _) => { };
            _process.BeginOutputReadLine();
            for (int i = 0; i < 100 && !IsListening(); i++)
                Thread.Sleep(200);
        }

        public int Port { get; }

        public int OpcUaPort { get; }

        public string DataFolder { get; }

        /// <summary>A saved connection to this server, as the connection manager keeps it.</summary>
        public MonManagerConnectionData CreateConnection(string password = "admin") =>
            new() { Name = "test", Host = "localhost", Port = Port, Username = "admin", Password = password };

        private bool IsListening()
        {
            try
            {
                using var client = new TcpClient();
                client.Connect(IPAddress.Loopback, Port);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        private static int GetFreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            _process.Kill(true);
            _process.Dispose();
        }
    }

    /// <summary>
    /// The tests run one after another (one headless application); each test class has a server of
    /// its own (IClassFixture), so no class sees another's configuration.
    /// </summary>
    [CollectionDefinition(NAME, DisableParallelization = true)]
    public class MonServerCollection
    {
        public const string NAME = "server";
    }
}
