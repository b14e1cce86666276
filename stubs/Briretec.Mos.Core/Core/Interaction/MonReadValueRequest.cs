// Stand-in for the maker's client library: a request to read the current values of objects.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Interaction
{
    /// <summary>
    /// Paths (text form of the objects' weak paths) whose values are read; the answer holds one
    /// result per path in the same order.
    /// </summary>
    public class MonReadValueRequest
    {
        [JsonConstructor]
        private MonReadValueRequest()
        {
        }

        /// <param name="paths">Weak paths of the objects (any path object; its text form is sent).</param>
        public MonReadValueRequest(IEnumerable<object> paths)
        {
            Paths = (paths ?? throw new ArgumentNullException(nameof(paths))).Select(x => x?.ToString()).ToArray();
        }

        public string[] Paths { get; set; } = Array.Empty<string>();
    }
}
