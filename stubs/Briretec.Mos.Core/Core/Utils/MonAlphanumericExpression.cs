// Stand-in for the maker's core library: text that sorts in natural order.
using System;
using System.Collections.Generic;
using System.Numerics;

namespace Briretec.Mos.Core.Utils
{
    /// <summary>
    /// A text split into runs of letters and runs of digits, so that it sorts in natural order:
    /// "tag2" &lt; "tag10" &lt; "Tag11". Text runs compare ignoring case, digit runs by their value;
    /// ties are broken by the ordinal comparison of the whole text.
    /// </summary>
    public sealed class MonAlphanumericExpression : IComparable<MonAlphanumericExpression>, IComparable, IEquatable<MonAlphanumericExpression>
    {
        // Each part is a string (text run) or a BigInteger (digit run).
        private readonly object[] _parts;

        private MonAlphanumericExpression(string text, object[] parts)
        {
            Orgininal = text;
            _parts = parts;
        }

        /// <summary>
        /// The text the expression was made from.
        /// </summary>
        public string Orgininal { get; }

        /// <summary>
        /// The text to display (the original text).
        /// </summary>
        public string AsText => Orgininal;

        /// <summary>
        /// Expression that sorts the text in natural order (digit runs by value).
        /// </summary>
        public static MonAlphanumericExpression GenerateFromString(string text)
        {
            text ??= string.Empty;
            var parts = new List<object>();
            int start = 0;
            for (int i = 1; i <= text.Length; i++)
            {
                if (i == text.Length || char.IsAsciiDigit(text[i]) != char.IsAsciiDigit(text[start]))
                {
                    var run = text.Substring(start, i - start);
                    parts.Add(char.IsAsciiDigit(run[0]) ? BigInteger.Parse(run) : run);
                    start = i;
                }
            }
            return new MonAlphanumericExpression(text, parts.ToArray());
        }

        /// <summary>
        /// Expression that sorts the text as plain text (digits are not read as numbers).
        /// </summary>
        public static MonAlphanumericExpression GenerateAsText(string text)
        {
            text ??= string.Empty;
            return new MonAlphanumericExpression(text, text.Length == 0 ? Array.Empty<object>() : new object[] { text });
        }

        public int CompareTo(MonAlphanumericExpression other)
        {
            if (other is null) return 1;
            for (int i = 0; i < Math.Min(_parts.Length, other._parts.Length); i++)
            {
                int result = (_parts[i], other._parts[i]) switch
                {
                    (BigInteger a, BigInteger b) => a.CompareTo(b),
                    (string a, string b) => string.Compare(a, b, StringComparison.OrdinalIgnoreCase),
                    (BigInteger, _) => -1, // digits sort before letters
                    _ => 1
                };
                if (result != 0) return result;
            }
            int byLength = _parts.Length.CompareTo(other._parts.Length);
            return byLength != 0 ? byLength : string.CompareOrdinal(Orgininal, other.Orgininal);
        }

        public int CompareTo(object obj) => CompareTo(obj as MonAlphanumericExpression);

        public bool Equals(MonAlphanumericExpression other) => other is not null && Orgininal == other.Orgininal;

        public override bool Equals(object obj) => Equals(obj as MonAlphanumericExpression);

        public override int GetHashCode() => Orgininal.GetHashCode();

        public override string ToString() => Orgininal;
    }
}
