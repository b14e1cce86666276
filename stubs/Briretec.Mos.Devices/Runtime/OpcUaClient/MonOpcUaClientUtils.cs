// Stand-in for the maker's device library: OPC UA client helpers over the OPC UA SDK.
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Devices.OpcUaClient;
using Briretec.Mos.Devices.OpcUaClient.Addresses;
using Opc.Ua;

namespace Briretec.Mos.Devices.Runtime.OpcUaClient
{
    /// <summary>
    /// Helpers of OPC UA client connections: endpoint discovery, security policy URIs and modes,
    /// the client application configuration, and addresses made from node ids.
    /// </summary>
    public static class MonOpcUaClientUtils
    {
        /// <summary>Application (and session) name the client presents to servers.</summary>
        public const string OPC_UA_CLIENT_APPLICATION_NAME = "Administrator OPC UA Client";

        private static readonly uint[] ChannelErrors =
        {
            StatusCodes.BadCommunicationError, StatusCodes.BadTimeout, StatusCodes.BadServerNotConnected,
            StatusCodes.BadSecureChannelClosed, StatusCodes.BadNotConnected, StatusCodes.BadConnectionClosed,
            StatusCodes.BadSessionIdInvalid, StatusCodes.BadSessionClosed
        };

        /// <summary>
        /// Asks the server at <paramref name="endpointUrl"/> for its endpoints.
        /// </summary>
        /// <param name="timeout">Operation timeout in milliseconds.</param>
        public static EndpointDescription[] DiscoverEndpoints(string endpointUrl, int timeout)
        {
            var configuration = EndpointConfiguration.Create();
            configuration.OperationTimeout = timeout;
            using var client = DiscoveryClient.Create(new Uri(endpointUrl), configuration);
            return client.GetEndpoints(null).ToArray();
        }

        /// <summary>
        /// The URI of a security policy, as endpoints report it.
        /// </summary>
        public static string GetSecurityPolicyUri(MonOpcUaClientSecurityPolicy policy) => policy switch
        {
            MonOpcUaClientSecurityPolicy.None => SecurityPolicies.None,
            MonOpcUaClientSecurityPolicy.Basic128Rsa15 => SecurityPolicies.Basic128Rsa15,
            MonOpcUaClientSecurityPolicy.Basic256 => SecurityPolicies.Basic256,
            MonOpcUaClientSecurityPolicy.Basic256Sha256 => SecurityPolicies.Basic256Sha256,
            _ => throw new ArgumentOutOfRangeException(nameof(policy), policy, null)
        };

        public static MessageSecurityMode ConvertSecurityPolicyMode(MonOpcUaClientSecurityPolicyMode mode) => mode switch
        {
            MonOpcUaClientSecurityPolicyMode.None => MessageSecurityMode.None,
            MonOpcUaClientSecurityPolicyMode.Sign => MessageSecurityMode.Sign,
            MonOpcUaClientSecurityPolicyMode.SignAndEncrypt => MessageSecurityMode.SignAndEncrypt,
            _ => throw new ArgumentOutOfRangeException(nameof(mode), mode, null)
        };

        /// <summary>
        /// Configuration of a client application using <paramref name="certificate"/> (may be null) and
        /// checking server certificates with <paramref name="validator"/>. Times in milliseconds.
        /// </summary>
        public static ApplicationConfiguration GetConfiguration(int operationTimeout, int sessionTimeout, X509Certificate2 certificate,
            CertificateValidator validator, int channelLifetime) => new ApplicationConfiguration
        {
            ApplicationName = OPC_UA_CLIENT_APPLICATION_NAME,
            ApplicationType = ApplicationType.Client,
            SecurityConfiguration = new SecurityConfiguration { ApplicationCertificate = new CertificateIdentifier { Certificate = certificate } },
            TransportQuotas = new TransportQuotas { OperationTimeout = operationTimeout, ChannelLifetime = channelLifetime },
            ClientConfiguration = new ClientConfiguration { DefaultSessionTimeout = sessionTimeout },
            CertificateValidator = validator
        };

        /// <summary>
        /// True when the status says the channel or session is gone (reconnect), not that one request failed.
        /// </summary>
        public static bool IsChannelError(StatusCode status) => ChannelErrors.Contains(status.Code);

        /// <summary>
        /// The address prototype (string or numeric kind) of a node id; its data type is the default.
        /// </summary>
        public static IMonOpcUaClientDataAddressPrototype CreateAddressByNodeId(NodeId nodeId)
        {
            MonOpcUaClientDataAddressPrototype address = nodeId.IdType switch
            {
                IdType.Numeric => new MonOpcUaClientNumericDataAddressPrototype(MonPrototypeSettings.DeepWithValidation) { Address = (uint)nodeId.Identifier },
                _ => new MonOpcUaClientStringDataAddressPrototype(MonPrototypeSettings.DeepWithValidation) { Address = (string)nodeId.Identifier }
            };
            address.NamespaceIndex = nodeId.NamespaceIndex;
            return address;
        }
    }
}
