// Stand-in for the OPC UA SDK: endpoint discovery.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Opc.Ua
{
    /// <summary>Asks a server which endpoints it offers. Discovery accepts any server certificate: the answer carries it for the caller to judge.</summary>
    public class DiscoveryClient : IDisposable
    {
        private readonly HttpsTransportChannel _channel;

        private DiscoveryClient(Uri discoveryUrl, EndpointConfiguration configuration)
        {
            _channel = new HttpsTransportChannel(discoveryUrl, (configuration ?? EndpointConfiguration.Create()).OperationTimeout, null);
        }

        public static DiscoveryClient Create(Uri discoveryUrl, EndpointConfiguration configuration = null)
        {
            return new DiscoveryClient(discoveryUrl, configuration);
        }

        /// <summary>The server's endpoints with their security and certificate.</summary>
        /// <param name="profileUris">Transport profiles to keep; the stand-in has a single transport, so every endpoint is returned.</param>
        public EndpointDescriptionCollection GetEndpoints(IList<string> profileUris)
        {
            var result = new EndpointDescriptionCollection();

            foreach (var item in _channel.Send("endpoints", null).AsArray())
            {
                result.Add(new EndpointDescription
                {
                    EndpointUrl = (string)item["endpointUrl"],
                    SecurityPolicyUri = (string)item["securityPolicyUri"],
                    SecurityMode = (MessageSecurityMode)(int)item["securityMode"],
                    ServerCertificate = Convert.FromBase64String((string)item["serverCertificate"] ?? "")
                });
            }

            return result;
        }

        public void Dispose()
        {
            _channel.Dispose();
        }
    }
}
