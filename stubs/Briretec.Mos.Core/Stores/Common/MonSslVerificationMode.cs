// Stand-in for the maker's store library: secure connections.
namespace Briretec.Mos.Stores.Common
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
