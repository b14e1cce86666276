// Stand-in for the maker's core library: message security modes offered by the OPC UA server.
namespace Briretec.Mos.Core.OpcUa
{
    /// <summary>
    /// Message security mode(s) the OPC UA server offers with a security policy.
    /// </summary>
    public enum MonOpcUaSecurityPolicyMode
    {
        None,
        Sign,
        SignAndEncrypt,

        /// <summary>Both Sign and Sign and Encrypt are offered.</summary>
        SignAndNoneAndEncrypt
    }
}
