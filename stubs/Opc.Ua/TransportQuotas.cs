// Stand-in for the OPC UA SDK: transport limits.
namespace Opc.Ua
{
    /// <summary>Transport limits in milliseconds.</summary>
    public class TransportQuotas
    {
        /// <summary>Time one request may take.</summary>
        public int OperationTimeout { get; set; } = 120000;

        /// <summary>Lifetime of the channel; the HTTPS connection is renewed after it.</summary>
        public int ChannelLifetime { get; set; } = 300000;
    }
}
