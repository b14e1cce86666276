// Stand-in for the maker's core library: an old and a new value of a change.
namespace Briretec.Mos.Core.Utils
{
    /// <summary>
    /// A value that changes from <see cref="OldValue"/> (null when there was none) to <see cref="NewValue"/>.
    /// </summary>
    public class MonValueChanging<T>
    {
        public MonValueChanging(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }

        public T NewValue { get; }
    }
}
