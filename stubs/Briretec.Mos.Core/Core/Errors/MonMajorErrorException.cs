// Stand-in for the maker's core library: errors that stop a command as a whole.
using System;

namespace Briretec.Mos.Core.Errors
{
    /// <summary>
    /// Kind of a major error.
    /// </summary>
    public enum MonMajorErrorType
    {
        /// <summary>Any other major error.</summary>
        Unknown,

        /// <summary>The client and the server do not share the same configuration structure (e.g. other versions),
        /// so the data cannot be exchanged; the client reloads the configuration.</summary>
        DataStructureMismatch
    }

    /// <summary>
    /// Error that stops a whole command (connect, synchronize...), with its <see cref="ErrorType"/>.
    /// </summary>
    public class MonMajorErrorException : Exception
    {
        public MonMajorErrorException(MonMajorErrorType errorType, string message, Exception innerException = null)
            : base(message, innerException)
        {
            ErrorType = errorType;
        }

        public MonMajorErrorType ErrorType { get; }
    }
}
