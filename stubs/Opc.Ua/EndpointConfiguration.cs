// Stand-in for the OPC UA SDK: transport settings of one endpoint.
namespace Opc.Ua
{
    /// <summary>Transport settings used to reach an endpoint.</summary>
    public class EndpointConfiguration
    {
        /// <summary>Time in milliseconds one request may take.</summary>
        public int OperationTimeout { get; set; } = 120000;

        /// <summary>Default settings.</summary>
        public static EndpointConfiguration Create() => new EndpointConfiguration();

        /// <summary>Settings taken from the application's transport quotas.</summary>
        public static EndpointConfiguration Create(ApplicationConfiguration applicationConfiguration)
        {
            var result = new EndpointConfiguration();

            if (applicationConfiguration?.TransportQuotas != null && applicationConfiguration.TransportQuotas.OperationTimeout > 0)
            {
                result.OperationTimeout = applicationConfiguration.TransportQuotas.OperationTimeout;
            }

            return result;
        }
    }
}
