// Stand-in for the maker's common library: small general helpers.
using System;

namespace Briretec.Common.Utils
{
    /// <summary>
    /// Small general helpers: hash codes, bits of a flag value, disposing.
    /// </summary>
    public static class BriretecUtils
    {
        /// <summary>
        /// Hash code combined from the values (null counts as 0), for GetHashCode of types compared by several fields.
        /// </summary>
        public static int GetCustomHashCode(object[] values)
        {
            var hash = new HashCode();
            foreach (var value in values)
                hash.Add(value);
            return hash.ToHashCode();
        }

        /// <summary>
        /// True when bit <paramref name="index"/> (0 = lowest) of the value is set.
        /// </summary>
        public static bool GetBit(this long value, int index) => (value & (1L << index)) != 0;

        /// <summary>
        /// The value with bit <paramref name="index"/> set or cleared.
        /// </summary>
        public static long SetBit(this long value, int index, bool state) =>
            state ? value | (1L << index) : value & ~(1L << index);

        /// <summary>
        /// Disposes the object, if any, ignoring an <see cref="ObjectDisposedException"/> of an object disposed before.
        /// </summary>
        public static void SilentDispose(this IDisposable disposable)
        {
            try
            {
                disposable?.Dispose();
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
