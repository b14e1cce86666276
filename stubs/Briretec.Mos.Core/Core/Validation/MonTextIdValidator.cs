// Stand-in for the maker's core library: validator of text identifiers.
using System;
using System.Linq;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Validation
{
    /// <summary>
    /// Checks and corrects <see cref="MonTextId"/> values. A valid text id is not empty, holds only
    /// letters, digits and '_', and does not start with a digit ('.' separates path segments).
    /// </summary>
    public class MonTextIdValidator : MonPropertyValidatorBase
    {
        /// <summary>
        /// Character put in place of each character a text id cannot hold.
        /// </summary>
        public const char REPLACEMENT_CHAR = '_';

        /// <summary>
        /// True when the text is a valid text id.
        /// </summary>
        public static bool IsValid(string text)
        {
            return !string.IsNullOrEmpty(text) && !char.IsDigit(text[0]) && text.All(IsValidChar);
        }

        /// <summary>
        /// Replaces each invalid character with '_' and prefixes '_' when the text is empty or starts
        /// with a digit. Null, or a value that is neither a text id nor a string, is returned as is.
        /// </summary>
        public override object CorrectValue(object owner, object value)
        {
            var text = value is MonTextId id ? id.Text : value as string;
            if (text == null || IsValid(text))
                return value;
            var corrected = new string(text.Select(c => IsValidChar(c) ? c : REPLACEMENT_CHAR).ToArray());
            if (corrected.Length == 0 || char.IsDigit(corrected[0]))
                corrected = REPLACEMENT_CHAR + corrected;
            return value is MonTextId ? new MonTextId(corrected) : corrected;
        }

        private static bool IsValidChar(char c) => char.IsLetterOrDigit(c) || c == REPLACEMENT_CHAR;
    }
}
