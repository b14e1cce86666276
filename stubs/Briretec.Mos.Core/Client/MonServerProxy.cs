// Stand-in for the maker's client library: one-shot calls to the server outside a client's session.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Briretec.Mos.Core.Client;
using Briretec.Mos.Core.Client.Utils;
using Briretec.Mos.Core.Interaction;

namespace Briretec.Mos.Client
{
    /// <summary>
    /// Single server calls made with a connection's data (system information, status, values).
    /// Pass a client's <see cref="MonClient.SocketHandler"/> to reuse its connections and its server
    /// certificate check; with null, a handler of a new client is used. Failures throw with a
    /// readable message.
    /// </summary>
    public static class MonServerProxy
    {
        public static Task<MonGetSystemInfoResponse> GetSystemInfoAsync(MonConnectionData connectionData, Version clientVersion,
            SocketsHttpHandler socketHandler, CancellationToken cancellationToken) =>
            CallAsync<MonGetSystemInfoResponse>(HttpMethod.Get, MonServerRoutes.SYSTEM_INFO, null, connectionData, clientVersion, socketHandler, cancellationToken);

        public static Task<MonGetStatusResponse> GetStatusAsync(MonConnectionData connectionData, Version clientVersion,
            SocketsHttpHandler socketHandler, CancellationToken cancellationToken) =>
            CallAsync<MonGetStatusResponse>(HttpMethod.Get, MonServerRoutes.STATUS, null, connectionData, clientVersion, socketHandler, cancellationToken);

        /// <summary>
        /// Current values of objects; one result per requested path, in order.
        /// </summary>
        public static Task<MonReadValueResponse> ReadValueAsync(MonReadValueRequest request, MonConnectionData connectionData,
            Version clientVersion, SocketsHttpHandler socketHandler, CancellationToken cancellationToken) =>
            CallAsync<MonReadValueResponse>(HttpMethod.Post, MonServerRoutes.READ_VALUES, request ?? throw new ArgumentNullException(nameof(request)),
                connectionData, clientVersion, socketHandler, cancellationToken);

        /// <summary>
        /// Writes a value; the answer holds its status.
        /// </summary>
        public static Task<MonWriteValueResponse> WriteValueAsync(MonWriteValueRequest request, MonConnectionData connectionData,
            Version clientVersion, SocketsHttpHandler socketHandler, CancellationToken cancellationToken) =>
            CallAsync<MonWriteValueResponse>(HttpMethod.Post, MonServerRoutes.WRITE_VALUES, request ?? throw new ArgumentNullException(nameof(request)),
                connectionData, clientVersion, socketHandler, cancellationToken);

        private static async Task<T> CallAsync<T>(HttpMethod method, string path, object content, MonConnectionData connectionData,
            Version clientVersion, SocketsHttpHandler socketHandler, CancellationToken cancellationToken)
        {
            if (connectionData == null) throw new ArgumentNullException(nameof(connectionData));
            HttpMessageHandler handler = socketHandler ?? new MonClient().SocketHandler;
            try
            {
                byte[] body = await Task.Run(() => MonHttpUtils.SendAsync(handler, method, connectionData.Host, connectionData.Port, path,
                    connectionData.Username, connectionData.Password, content, connectionData.Timeout, clientVersion, null, cancellationToken), cancellationToken);
                return MonHttpUtils.Deserialize<T>(body);
            }
            finally
            {
                if (socketHandler == null) handler.Dispose();
            }
        }
    }
}
