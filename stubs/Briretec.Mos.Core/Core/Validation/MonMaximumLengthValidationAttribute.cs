// Stand-in for the maker's core library: validation limiting the length of a text.
using System;

namespace Briretec.Mos.Core.Validation
{
    /// <summary>
    /// Refuses texts longer than <see cref="MaximumLength"/> characters. Null passes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class MonMaximumLengthValidationAttribute : MonValidationAttribute
    {
        /// <summary>
        /// Default limit, used when <see cref="MaximumLength"/> is not set.
        /// </summary>
        public const int DEFAULT_MAXIMUM_LENGTH = 255;

        /// <summary>
        /// Largest allowed number of characters.
        /// </summary>
        public int MaximumLength { get; set; } = DEFAULT_MAXIMUM_LENGTH;

        /// <inheritdoc />
        public override string GetError(object value, string fieldName)
        {
            var text = value?.ToString();
            return text != null && text.Length > MaximumLength
                ? $"{fieldName} cannot be longer than {MaximumLength} characters."
                : null;
        }
    }
}
