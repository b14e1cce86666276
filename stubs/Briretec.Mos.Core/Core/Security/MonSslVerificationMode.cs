// Stand-in for the maker's core library: how the certificate of a server is checked.
namespace Briretec.Mos.Core.Security
{
    /// <summary>
    /// How the certificate of a database server is checked.
    /// </summary>
    public enum MonSslVerificationMode
    {
        AcceptAny,
        ThumbPrint,
        CustomCA,
        VerifyByOs
    }
}
