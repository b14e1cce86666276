// Stand-in for the OPC UA SDK: client settings.
namespace Opc.Ua
{
    /// <summary>Client settings.</summary>
    public class ClientConfiguration
    {
        /// <summary>Session timeout in milliseconds used when a session asks for none.</summary>
        public int DefaultSessionTimeout { get; set; } = 60000;
    }
}
