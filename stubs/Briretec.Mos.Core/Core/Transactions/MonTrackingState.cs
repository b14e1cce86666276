// Stand-in for the maker's core library: life-cycle states of tracked objects.
using System;

namespace Briretec.Mos.Core.Transactions
{
    /// <summary>
    /// The life-cycle state of one tracked object; listeners learn of every transition (for
    /// example to refresh a shown path when the referenced object is renamed or deleted).
    /// </summary>
    public class MonTrackingState
    {
        private readonly object _owner;

        public MonTrackingState(object owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// The current state.
        /// </summary>
        public MonObjectState State { get; private set; } = MonObjectState.New;

        /// <summary>
        /// Raised on each transition, with the owner object as sender, before State takes the new value.
        /// </summary>
        public event EventHandler<MonStateChangedEventArgs> StateChanging;

        /// <summary>
        /// Moves to <paramref name="next"/> (also when it equals the current state, so a repeated
        /// edit is reported each time).
        /// </summary>
        public void ChangeTo(MonObjectState next)
        {
            var args = new MonStateChangedEventArgs(new MonObjectStateInfo(State), new MonObjectStateInfo(next));
            StateChanging?.Invoke(_owner, args);
            State = next;
        }
    }
}
