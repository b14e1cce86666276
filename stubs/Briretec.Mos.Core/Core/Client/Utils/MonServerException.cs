// Stand-in for the maker's client library: an error answered by the server or met on the way to it.
using System;

namespace Briretec.Mos.Core.Client.Utils
{
    /// <summary>
    /// Failure of a server call; <see cref="StatusCode"/> is the HTTP status (0 when the server
    /// was not reached), the message is readable as is. It carries no inner exception, because the
    /// admin shows an inner exception's message in preference to the outer one.
    /// </summary>
    public class MonServerException : Exception
    {
        public MonServerException(int statusCode, string message)
            : base(message)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }
}
