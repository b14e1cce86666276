// Stand-in for the OPC UA SDK's transport: JSON over HTTPS to the stand-in server instead of the binary opc.tcp protocol.
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Opc.Ua
{
    /// <summary>
    /// Carries service calls to a server: an endpoint URL opc.tcp://host:port[/path] is reached as
    /// https://host:port/opcua/&lt;service&gt;. Failures surface as <see cref="ServiceResultException"/>;
    /// a server error answer carries { statusCode, message }.
    /// </summary>
    public class HttpsTransportChannel : IDisposable
    {
        public const int DEFAULT_PORT = 4840;

        private readonly HttpClient _client;
        private readonly Uri _baseUri;
        private Exception _certificateError;

        /// <param name="endpointUrl">The server's endpoint URL.</param>
        /// <param name="operationTimeout">Time in milliseconds one call may take.</param>
        /// <param name="validateServerCertificate">Throws when the server's TLS certificate is not accepted; null accepts any (discovery).</param>
        /// <param name="clientCertificate">Sent as TLS client certificate when it has a private key; may be null.</param>
        /// <param name="channelLifetime">Milliseconds after which the connection is renewed; 0 keeps it.</param>
        public HttpsTransportChannel(Uri endpointUrl, int operationTimeout, Action<X509Certificate2> validateServerCertificate, X509Certificate2 clientCertificate = null, int channelLifetime = 0)
        {
            _baseUri = new Uri($"https://{endpointUrl.Host}:{(endpointUrl.Port > 0 ? endpointUrl.Port : DEFAULT_PORT)}/opcua/");

            var handler = new SocketsHttpHandler();
            handler.SslOptions.RemoteCertificateValidationCallback = (_, certificate, _, _) =>
            {
                if (validateServerCertificate == null)
                {
                    return true;
                }

                try
                {
                    validateServerCertificate(certificate as X509Certificate2 ?? X509CertificateLoader.LoadCertificate(certificate.GetRawCertData()));
                    return true;
                }
                catch (Exception exception)
                {
                    _certificateError = exception;
                    return false;
                }
            };

            if (clientCertificate?.HasPrivateKey == true)
            {
                handler.SslOptions.ClientCertificates = new X509CertificateCollection { clientCertificate };
            }

            if (channelLifetime > 0)
            {
                handler.PooledConnectionLifetime = TimeSpan.FromMilliseconds(channelLifetime);
            }

            _client = new HttpClient(handler) { Timeout = TimeSpan.FromMilliseconds(operationTimeout > 0 ? operationTimeout : 120000) };
        }

        /// <summary>Calls one service: GET when <paramref name="request"/> is null, else POST of it as JSON. Returns the JSON answer.</summary>
        public JsonNode Send(string service, object request)
        {
            try
            {
                var uri = new Uri(_baseUri, service);
                using var response = request == null
                    ? _client.GetAsync(uri).GetAwaiter().GetResult()
                    : _client.PostAsync(uri, JsonContent.Create(request)).GetAwaiter().GetResult();

                var text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                var body = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);

                if (!response.IsSuccessStatusCode)
                {
                    throw new ServiceResultException((uint?)body?["statusCode"] ?? StatusCodes.BadCommunicationError, (string)body?["message"] ?? $"{uri}: {(int)response.StatusCode} {response.ReasonPhrase}");
                }

                return body;
            }
            catch (HttpRequestException exception) when (_certificateError != null)
            {
                var error = _certificateError;
                _certificateError = null;
                throw error as ServiceResultException ?? new ServiceResultException(StatusCodes.BadCertificateUntrusted, error.Message, exception);
            }
            catch (HttpRequestException exception)
            {
                throw new ServiceResultException(StatusCodes.BadCommunicationError, exception.Message, exception);
            }
            catch (TaskCanceledException exception)
            {
                throw new ServiceResultException(StatusCodes.BadTimeout, $"No answer from {_baseUri} in time.", exception);
            }
            catch (JsonException exception)
            {
                throw new ServiceResultException(StatusCodes.BadCommunicationError, $"{_baseUri} did not answer as an OPC UA server: {exception.Message}", exception);
            }
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
