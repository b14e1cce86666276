// Stand-in for the maker's client library: a request to write a value to an object.
using System;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Interaction
{
    /// <summary>
    /// Value to write and the text form of the target object's weak path.
    /// </summary>
    public class MonWriteValueRequest
    {
        [JsonConstructor]
        private MonWriteValueRequest()
        {
        }

        public MonWriteValueRequest(object path, object value)
        {
            Path = (path ?? throw new ArgumentNullException(nameof(path))).ToString();
            Value = value;
        }

        public string Path { get; set; }

        public object Value { get; set; }
    }
}
