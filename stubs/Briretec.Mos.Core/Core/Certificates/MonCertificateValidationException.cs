// Stand-in for the maker's core library: the server's certificate was refused.
using System;

namespace Briretec.Mos.Core.Certificates
{
    /// <summary>
    /// Thrown by a connection when the server's certificate is not accepted (by the system or by the user).
    /// </summary>
    public class MonCertificateValidationException : Exception
    {
        public MonCertificateValidationException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
