// Stand-in for the maker's licensing library: the activation id of a purchased product.
using System;
using System.Linq;
using Newtonsoft.Json;

namespace Briretec.Mos.License
{
    /// <summary>
    /// Activation id as printed on a purchase: letters, digits and dashes.
    /// </summary>
    public class MonActivationId
    {
        /// <exception cref="ArgumentException">The text is not 8 to 64 letters, digits or dashes.</exception>
        [JsonConstructor]
        public MonActivationId(string id)
        {
            string text = id?.Trim() ?? throw new ArgumentNullException(nameof(id));
            if (text.Length < 8 || text.Length > 64 || !text.All(c => char.IsAsciiLetterOrDigit(c) || c == '-'))
                throw new ArgumentException("An activation id is 8 to 64 letters, digits or dashes.", nameof(id));
            Id = text.ToUpperInvariant();
        }

        public string Id { get; }

        public override string ToString() => Id;
    }
}
