// Stand-in for the maker's client library: the server's answer to a read of values.
using System;

namespace Briretec.Mos.Core.Interaction
{
    /// <summary>
    /// One result per requested path, in the order of the request.
    /// </summary>
    public class MonReadValueResponse
    {
        public MonReadValueResult[] Values { get; set; } = Array.Empty<MonReadValueResult>();
    }
}
