// Stand-in for the maker's licensing library: the e-mail address of a licence holder.
using System;
using System.Net.Mail;
using Newtonsoft.Json;

namespace Briretec.Mos.License
{
    /// <summary>
    /// A checked e-mail address ("name@domain").
    /// </summary>
    public class MonEmailAddress
    {
        /// <exception cref="ArgumentException">The text is not a plain e-mail address.</exception>
        [JsonConstructor]
        public MonEmailAddress(string address)
        {
            string text = address?.Trim() ?? throw new ArgumentNullException(nameof(address));
            if (!MailAddress.TryCreate(text, out MailAddress parsed) || parsed.Address != text || !parsed.Host.Contains('.'))
                throw new ArgumentException("The e-mail address is not valid.", nameof(address));
            Address = text;
        }

        public string Address { get; }

        public override string ToString() => Address;
    }
}
