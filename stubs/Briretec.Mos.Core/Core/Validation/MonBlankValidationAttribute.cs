// Stand-in for the maker's core library: validation refusing blank values.
using System;

namespace Briretec.Mos.Core.Validation
{
    /// <summary>
    /// Refuses null, empty or white-space-only values (strings, or the text of other values).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class MonBlankValidationAttribute : MonValidationAttribute
    {
        /// <inheritdoc />
        public override string GetError(object value, string fieldName)
        {
            return string.IsNullOrWhiteSpace(value?.ToString()) ? $"{fieldName} cannot be blank." : null;
        }
    }
}
