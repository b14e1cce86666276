// Stand-in for the maker's core library: identifiers of the object model.
using System;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Text identifier of a named object (tag, device, user...). Compared ordinally, case-sensitive.
    /// </summary>
    public sealed class MonTextId : MonIdBase, IComparable<MonTextId>
    {
        public MonTextId(string text)
        {
            Text = text ?? throw new ArgumentNullException(nameof(text));
        }

        /// <summary>
        /// The identifier text.
        /// </summary>
        public string Text { get; }

        protected override object Key => Text;

        public override object RawValue => Text;

        public int CompareTo(MonTextId other) => string.CompareOrdinal(Text, other?.Text);
    }
}
