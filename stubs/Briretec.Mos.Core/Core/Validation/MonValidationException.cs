// Stand-in for the maker's core library: error raised when a property refuses a value.
using System;
using System.Reflection;

namespace Briretec.Mos.Core.Validation
{
    /// <summary>
    /// Thrown by a validated setter that refuses the assigned value. The message is meant for the user.
    /// </summary>
    public class MonValidationException : Exception
    {
        public MonValidationException(PropertyInfo propertyInfo, string message) : base(message)
        {
            PropertyInfo = propertyInfo ?? throw new ArgumentNullException(nameof(propertyInfo));
        }

        /// <summary>
        /// The property that refused the value.
        /// </summary>
        public PropertyInfo PropertyInfo { get; }
    }
}
