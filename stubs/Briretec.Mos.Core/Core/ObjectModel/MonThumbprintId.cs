// Stand-in for the maker's core library: identifiers of the object model.
using System;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Identifier of a certificate: its SHA-1 thumbprint in hex, compared case-insensitively.
    /// </summary>
    public sealed class MonThumbprintId : MonIdBase
    {
        public MonThumbprintId(string thumbprint)
        {
            Thumbprint = thumbprint ?? throw new ArgumentNullException(nameof(thumbprint));
        }

        public string Thumbprint { get; }

        protected override object Key => Thumbprint.ToUpperInvariant();

        public override object RawValue => Thumbprint;
    }
}
