// Stand-in for the OPC UA SDK: the exception a failed service call throws.
using System;

namespace Opc.Ua
{
    /// <summary>A service call failed; <see cref="StatusCode"/> says why (one of <see cref="StatusCodes"/>).</summary>
    public class ServiceResultException : Exception
    {
        public ServiceResultException(uint statusCode, string message, Exception innerException = null)
            : base($"{new StatusCode(statusCode)}: {message}", innerException)
        {
            StatusCode = statusCode;
        }

        public uint StatusCode { get; }
    }
}
