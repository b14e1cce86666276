// Stand-in for the maker's client library: the server's answer to a write of a value.
using System;

namespace Briretec.Mos.Core.Interaction
{
    /// <summary>
    /// One result per written value.
    /// </summary>
    public class MonWriteValueResponse
    {
        public MonWriteValueResult[] Results { get; set; } = Array.Empty<MonWriteValueResult>();
    }
}
