// Stand-in for the maker's core library: base of the property validation attributes.
using System;

namespace Briretec.Mos.Core.Validation
{
    /// <summary>
    /// Base of the attributes that check the value assigned to a property.
    /// Read by <see cref="Briretec.Mos.Core.Infrastructure.Validation.MonPropertyValidation"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public abstract class MonValidationAttribute : Attribute
    {
        /// <summary>
        /// Name of the field in the messages; the property name when not set.
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// Checks a value.
        /// </summary>
        /// <param name="value">Value being assigned.</param>
        /// <param name="fieldName">Name used in the message.</param>
        /// <returns>The error message, or null when the value is valid.</returns>
        public abstract string GetError(object value, string fieldName);
    }
}
