// Stand-in for the maker's core library: base of the validators that turn a value into a valid one.
namespace Briretec.Mos.Core.Validation
{
    /// <summary>
    /// Validator of one kind of property value that can correct an invalid value.
    /// </summary>
    public abstract class MonPropertyValidatorBase
    {
        /// <summary>
        /// Returns the value itself when it is valid, otherwise the nearest valid value.
        /// </summary>
        /// <param name="owner">Object the value is meant for.</param>
        /// <param name="value">Value to correct.</param>
        public abstract object CorrectValue(object owner, object value);
    }
}
