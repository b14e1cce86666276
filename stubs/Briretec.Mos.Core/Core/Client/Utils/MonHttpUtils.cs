// Stand-in for the maker's client library: HTTP calls to the server with readable errors.
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Briretec.Mos.Core.Client;
using Briretec.Mos.Interactions;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Client.Utils
{
    /// <summary>
    /// Sends one request to the server (Basic credentials, JSON body) and turns every failure
    /// into an exception whose message a user can read.
    /// </summary>
    public static class MonHttpUtils
    {
        /// <summary>
        /// Sends the request and returns the answer's body; <paramref name="path"/> may carry a query;
        /// <paramref name="content"/> may be null,
        /// a byte array (sent as is) or an object (sent as JSON).
        /// </summary>
        /// <exception cref="MonServerException">The server answered an error, or could not be reached.</exception>
        public static async Task<byte[]> SendAsync(HttpMessageHandler handler, HttpMethod method, string host, int port,
            string path, string userName, string password, object content, int timeoutMs, Version clientVersion, string sessionId, CancellationToken cancellationToken)
        {
            using var client = new HttpClient(handler, false) { Timeout = TimeSpan.FromMilliseconds(timeoutMs > 0 ? timeoutMs : 15000) };
            int query = path.IndexOf('?');
            var uri = new UriBuilder("https", host, port, query < 0 ? path : path[..query], query < 0 ? null : path[query..]).Uri;
            using var request = new HttpRequestMessage(method, uri);
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic",
                Convert.ToBase64String(Encoding.UTF8.GetBytes($"{userName}:{password}")));
            if (clientVersion != null)
                request.Headers.UserAgent.Add(new ProductInfoHeaderValue("MonClient", clientVersion.ToString()));
            if (sessionId != null)
                request.Headers.Add(MonServerRoutes.SESSION_HEADER, sessionId);
            if (content is byte[] bytes)
                request.Content = new ByteArrayContent(bytes);
            else if (content != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(content, MonServerRoutes.CreateJsonSettings()), Encoding.UTF8, "application/json");

            HttpResponseMessage response;
            try
            {
                response = await client.SendAsync(request, cancellationToken);
            }
            catch (HttpRequestException ex) when (ex.InnerException is AuthenticationException)
            {
                throw new MonServerException(0, $"The server certificate of {host}:{port} was not accepted.");
            }
            catch (HttpRequestException ex)
            {
                throw new MonServerException(0, $"The server {host}:{port} cannot be reached: {ex.Message}");
            }
            catch (TaskCanceledException) when (!cancellationToken.IsCancellationRequested)
            {
                throw new MonServerException(0, $"The server {host}:{port} did not answer in time.");
            }

            using (response)
            {
                byte[] body = await response.Content.ReadAsByteArrayAsync(cancellationToken);
                if (response.IsSuccessStatusCode)
                    return body;
                string message = null;
                try
                {
                    message = JsonConvert.DeserializeObject<MonErrorResponse>(Encoding.UTF8.GetString(body))?.Message;
                }
                catch (JsonException)
                {
                }
                throw new MonServerException((int)response.StatusCode,
                    message ?? $"The server answered {(int)response.StatusCode} ({response.ReasonPhrase}).");
            }
        }

        /// <summary>
        /// Reads an answer's JSON body as T.
        /// </summary>
        public static T Deserialize<T>(byte[] body) =>
            JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(body), MonServerRoutes.CreateJsonSettings());
    }
}
