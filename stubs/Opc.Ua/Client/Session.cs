// Stand-in for the OPC UA SDK: a client session with a server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Opc.Ua.Client
{
    /// <summary>
    /// A logged-in session on one endpoint of a server: browses its address space and reads
    /// attributes until closed. Calls are synchronous and meant for worker threads.
    /// </summary>
    public class Session : IDisposable
    {
        private readonly HttpsTransportChannel _channel;

        private Session(HttpsTransportChannel channel, ConfiguredEndpoint endpoint, string sessionName, string sessionId)
        {
            _channel = channel;
            ConfiguredEndpoint = endpoint;
            SessionName = sessionName;
            SessionId = sessionId;
        }

        public ConfiguredEndpoint ConfiguredEndpoint { get; }

        public string SessionName { get; }

        /// <summary>The server's id of the session; null once closed.</summary>
        public string SessionId { get; private set; }

        public bool Connected => SessionId != null;

        /// <summary>
        /// Opens a session on <paramref name="endpoint"/>: the server's TLS certificate must be the endpoint's and, on a
        /// signing or encrypting endpoint, pass the configuration's <see cref="CertificateValidator"/>; the server checks the
        /// security settings and the user (<paramref name="identity"/> null logs in anonymously).
        /// </summary>
        /// <param name="updateBeforeConnect">Fetch the endpoint's description again before connecting.</param>
        /// <param name="sessionTimeout">Milliseconds the server keeps an idle session; 0 takes the configuration's default.</param>
        /// <param name="preferredLocales">Locales for texts; the stand-in server has one language.</param>
        public static Task<Session> Create(ApplicationConfiguration configuration, ConfiguredEndpoint endpoint, bool updateBeforeConnect, string sessionName,
            uint sessionTimeout, IUserIdentity identity, IList<string> preferredLocales)
        {
            return Task.Run(() =>
            {
                var description = endpoint.Description;

                if (updateBeforeConnect)
                {
                    using var discovery = DiscoveryClient.Create(endpoint.EndpointUrl, endpoint.Configuration);
                    description = discovery.GetEndpoints(null).FirstOrDefault(x => x.SecurityPolicyUri == description.SecurityPolicyUri && x.SecurityMode == description.SecurityMode)
                                  ?? throw new ServiceResultException(StatusCodes.BadSecurityPolicyRejected, "The server no longer offers this endpoint.");
                }

                void CheckServerCertificate(X509Certificate2 certificate)
                {
                    if (description.ServerCertificate?.Length > 0 && !certificate.RawData.AsSpan().SequenceEqual(description.ServerCertificate))
                    {
                        throw new ServiceResultException(StatusCodes.BadCertificateInvalid, "The server's certificate is not the one of the endpoint.");
                    }

                    if (description.SecurityMode != MessageSecurityMode.None)
                    {
                        configuration.CertificateValidator?.Validate(new X509Certificate2Collection(certificate));
                    }
                }

                var channel = new HttpsTransportChannel(endpoint.EndpointUrl, endpoint.Configuration.OperationTimeout, CheckServerCertificate,
                    configuration.SecurityConfiguration?.ApplicationCertificate?.Certificate, configuration.TransportQuotas?.ChannelLifetime ?? 0);

                try
                {
                    var answer = channel.Send("session", new
                    {
                        sessionName,
                        securityPolicyUri = description.SecurityPolicyUri,
                        securityMode = (int)description.SecurityMode,
                        userName = identity?.UserName,
                        password = identity?.Password,
                        sessionTimeout = sessionTimeout > 0 ? sessionTimeout : (uint)configuration.ClientConfiguration.DefaultSessionTimeout
                    });

                    return new Session(channel, endpoint, sessionName, (string)answer["sessionId"]);
                }
                catch
                {
                    channel.Dispose();
                    throw;
                }
            });
        }

        /// <summary>All references of <paramref name="nodeId"/> in <paramref name="browseDirection"/> (the stand-in server follows Forward only).</summary>
        public ReferenceDescriptionCollection Browse(NodeId nodeId, BrowseDirection browseDirection)
        {
            var answer = Send("browse", new { sessionId = SessionId, nodeId = nodeId.ToString(), browseDirection = (int)browseDirection });
            var result = new ReferenceDescriptionCollection();

            foreach (var item in answer.AsArray())
            {
                var id = NodeId.Parse((string)item["nodeId"]);

                result.Add(new ReferenceDescription
                {
                    NodeId = id,
                    BrowseName = new QualifiedName((string)item["browseName"], id.NamespaceIndex),
                    DisplayName = new LocalizedText((string)item["displayName"]),
                    NodeClass = (NodeClass)(int)item["nodeClass"]
                });
            }

            return result;
        }

        /// <summary>
        /// Reads attributes (<see cref="Attributes"/>); <paramref name="results"/> match <paramref name="nodesToRead"/> in order.
        /// The stand-in server reads current attributes without timestamps, so <paramref name="maxAge"/> and
        /// <paramref name="timestampsToReturn"/> change nothing; <paramref name="requestHeader"/> is not used (pass null).
        /// </summary>
        public void Read(object requestHeader, double maxAge, TimestampsToReturn timestampsToReturn, ReadValueIdCollection nodesToRead,
            out DataValueCollection results, out DiagnosticInfoCollection diagnosticInfos)
        {
            var answer = Send("read", new
            {
                sessionId = SessionId,
                nodesToRead = nodesToRead.Select(x => new { nodeId = x.NodeId.ToString(), attributeId = x.AttributeId })
            }).AsArray();

            results = new DataValueCollection();

            for (var i = 0; i < nodesToRead.Count; i++)
            {
                var status = (uint)answer[i]["statusCode"];
                var value = answer[i]["value"];

                results.Add(new DataValue
                {
                    StatusCode = status,
                    Value = StatusCode.IsBad(status) || value == null ? null : nodesToRead[i].AttributeId switch
                    {
                        Attributes.DataType => NodeId.Parse((string)value),
                        Attributes.ValueRank => (int)value,
                        Attributes.AccessLevel => (byte)value,
                        _ => value.ToString()
                    }
                });
            }

            diagnosticInfos = new DiagnosticInfoCollection();
        }

        /// <summary>Ends the session on the server.</summary>
        public void Close()
        {
            if (SessionId == null)
            {
                return;
            }

            try
            {
                _channel.Send("close", new { sessionId = SessionId });
            }
            finally
            {
                SessionId = null;
            }
        }

        /// <summary>Closes the session if still open (errors ignored) and releases the connection.</summary>
        public void Dispose()
        {
            try
            {
                Close();
            }
            catch (ServiceResultException)
            {
                /* the server may be gone already */
            }

            _channel.Dispose();
        }

        private JsonNode Send(string service, object request)
        {
            if (SessionId == null)
            {
                throw new ServiceResultException(StatusCodes.BadSessionClosed, "The session is closed.");
            }

            return _channel.Send(service, request);
        }
    }
}
