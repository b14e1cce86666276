// Stand-in for the OPC UA SDK: the result codes the stand-in client and server use.
namespace Opc.Ua
{
    /// <summary>OPC UA result codes (values as the specification numbers them).</summary>
    public static class StatusCodes
    {
        public const uint Good = 0x00000000;
        public const uint BadCommunicationError = 0x80050000;
        public const uint BadTimeout = 0x800A0000;
        public const uint BadServerNotConnected = 0x800D0000;
        public const uint BadCertificateInvalid = 0x80120000;
        public const uint BadCertificateUntrusted = 0x801A0000;
        public const uint BadIdentityTokenRejected = 0x80210000;
        public const uint BadSessionIdInvalid = 0x80250000;
        public const uint BadSessionClosed = 0x80260000;
        public const uint BadNodeIdUnknown = 0x80340000;
        public const uint BadAttributeIdInvalid = 0x80350000;
        public const uint BadNotReadable = 0x803A0000;
        public const uint BadBrowseDirectionInvalid = 0x804D0000;
        public const uint BadSecurityPolicyRejected = 0x80550000;
        public const uint BadSecureChannelClosed = 0x80860000;
        public const uint BadNotConnected = 0x808A0000;
        public const uint BadConnectionClosed = 0x80AE0000;
    }
}
