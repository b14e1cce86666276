// Stand-in for the maker's core library: life-cycle states of tracked objects.
using System;

namespace Briretec.Mos.Core.Transactions
{
    /// <summary>
    /// One state of an object at a moment of its life cycle.
    /// </summary>
    public sealed class MonObjectStateInfo
    {
        public MonObjectStateInfo(MonObjectState state)
        {
            State = state;
        }

        public MonObjectState State { get; }
    }

    /// <summary>
    /// Arguments of <see cref="MonTrackingState.StateChanging"/>: the state left and the state entered.
    /// </summary>
    public class MonStateChangedEventArgs : EventArgs
    {
        public MonStateChangedEventArgs(MonObjectStateInfo previous, MonObjectStateInfo next)
        {
            Previous = previous;
            Next = next;
        }

        public MonObjectStateInfo Previous { get; }

        public MonObjectStateInfo Next { get; }
    }
}
