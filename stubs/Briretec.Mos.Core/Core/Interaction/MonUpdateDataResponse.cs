// Stand-in for the maker's client library: the server's answer to a configuration sync.
using System;

namespace Briretec.Mos.Core.Interaction
{
    /// <summary>
    /// Result of a sync: how many changes were sent (<see cref="Total"/>), the indices of the refused
    /// ones and the server's messages.
    /// </summary>
    public class MonUpdateDataResponse
    {
        public MonUpdateDataResult Result { get; set; }

        public int Total { get; set; }

        public int[] BadIndices { get; set; } = Array.Empty<int>();

        public string[] Messages { get; set; } = Array.Empty<string>();

        /// <summary>
        /// Revision of the server's configuration after the sync; the next sync is based on it.
        /// </summary>
        public int Revision { get; set; }
    }
}
