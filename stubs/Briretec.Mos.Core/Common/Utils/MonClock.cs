// Stand-in for the maker's common library: waiting on the system clock.
using System.Threading;
using System.Threading.Tasks;

namespace Briretec.Common.Utils
{
    /// <summary>
    /// Time helpers; one place to wait, so that waits can be told apart from other delays.
    /// </summary>
    public static class MonClock
    {
        /// <summary>
        /// Completes after the given number of milliseconds; cancelling throws <see cref="TaskCanceledException"/>.
        /// </summary>
        public static Task WaitAsync(int milliseconds, CancellationToken cancellationToken = default)
            => Task.Delay(milliseconds, cancellationToken);
    }
}
