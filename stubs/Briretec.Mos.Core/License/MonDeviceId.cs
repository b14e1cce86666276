// Stand-in for the maker's licensing library: the id of the machine a licence is bound to.
using System;
using System.Linq;
using Newtonsoft.Json;

namespace Briretec.Mos.License
{
    /// <summary>
    /// Device id of a server machine: a hash in hex digits (a ".dd" file holds it as JSON).
    /// </summary>
    public class MonDeviceId
    {
        /// <exception cref="ArgumentException">The text is not 16 to 128 hex digits.</exception>
        [JsonConstructor]
        public MonDeviceId(string hash)
        {
            string text = hash?.Trim() ?? throw new ArgumentNullException(nameof(hash));
            if (text.Length < 16 || text.Length > 128 || !text.All(Uri.IsHexDigit))
                throw new ArgumentException("A device id is 16 to 128 hexadecimal digits.", nameof(hash));
            Hash = text.ToUpperInvariant();
        }

        public string Hash { get; }

        public override string ToString() => Hash;
    }
}
