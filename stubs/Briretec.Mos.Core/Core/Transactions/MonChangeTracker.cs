// Stand-in for the maker's core library: undoable edits.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Briretec.Mos.Core.Transactions
{
    /// <summary>
    /// Records every edit of a configuration as an undoable step. The object model base classes
    /// (MonTrackingObject, MonChildCollection) call <see cref="Record"/>; the undo engine calls
    /// <see cref="Undo"/> and <see cref="Redo"/>. A new edit clears the redo stack. Nothing is
    /// recorded while undoing/redoing or while recording is suspended (loading).
    /// </summary>
    public class MonChangeTracker : INotifyPropertyChanged
    {
        private readonly List<MonChangeTransaction> _undo = new();
        private readonly List<MonChangeTransaction> _redo = new();
        private MonChangeTransaction _open;
        private int _openDepth;
        private int _suspended;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised after each recorded step, undo, redo or clear.
        /// </summary>
        public event EventHandler Changed;

        public int UndoStackCount => _undo.Count;

        public int RedoStackCount => _redo.Count;

        /// <summary>
        /// Steps that can be undone, the most recent first.
        /// </summary>
        public IEnumerable<MonChangeTransaction> UndoStack => Enumerable.Reverse(_undo);

        /// <summary>
        /// Steps that can be redone, the next one first.
        /// </summary>
        public IEnumerable<MonChangeTransaction> RedoStack => Enumerable.Reverse(_redo);

        public bool CanUndo => _undo.Count > 0;

        public bool CanRedo => _redo.Count > 0;

        /// <summary>
        /// True while an undo or redo runs.
        /// </summary>
        public bool IsReplaying { get; private set; }

        /// <summary>
        /// True when a call to <see cref="Record"/> would store a step.
        /// </summary>
        public bool IsRecording => !IsReplaying && _suspended == 0;

        /// <summary>
        /// Stores one step: <paramref name="undo"/> reverses the edit just done, <paramref name="redo"/>
        /// does it again. Inside an open transaction the step joins it.
        /// </summary>
        public void Record(string displayText, Action undo, Action redo)
        {
            if (undo == null) throw new ArgumentNullException(nameof(undo));
            if (redo == null) throw new ArgumentNullException(nameof(redo));
            if (!IsRecording) return;
            if (_open != null)
            {
                _open.Add(undo, redo);
                return;
            }

            var transaction = new MonChangeTransaction(displayText);
            transaction.Add(undo, redo);
            Push(transaction);
        }

        /// <summary>
        /// Groups the steps recorded until the result is disposed into one undo step named
        /// <paramref name="displayText"/>. Nested calls join the outermost group.
        /// </summary>
        public IDisposable BeginTransaction(string displayText)
        {
            if (!IsRecording) return new Scope(() => { });
            if (_openDepth++ == 0) _open = new MonChangeTransaction(displayText);
            return new Scope(() =>
            {
                if (--_openDepth > 0) return;
                var done = _open;
                _open = null;
                if (done.StepCount > 0) Push(done);
            });
        }

        /// <summary>
        /// Stops recording until the result is disposed (used while a configuration is loaded).
        /// </summary>
        public IDisposable Suspend()
        {
            _suspended++;
            return new Scope(() => _suspended--);
        }

        /// <summary>
        /// Undoes the <paramref name="count"/> most recent steps (fewer if the stack is shorter).
        /// </summary>
        public void Undo(int count = 1)
        {
            Replay(count, _undo, _redo, t => t.Undo());
        }

        /// <summary>
        /// Redoes the next <paramref name="count"/> undone steps.
        /// </summary>
        public void Redo(int count = 1)
        {
            Replay(count, _redo, _undo, t => t.Redo());
        }

        /// <summary>
        /// Forgets all steps (after a load or a successful synchronization).
        /// </summary>
        public void Clear()
        {
            _undo.Clear();
            _redo.Clear();
            RaiseChanged();
        }

        private void Push(MonChangeTransaction transaction)
        {
            _undo.Add(transaction);
            _redo.Clear();
            RaiseChanged();
        }

        private void Replay(int count, List<MonChangeTransaction> from, List<MonChangeTransaction> to,
            Action<MonChangeTransaction> action)
        {
            if (IsReplaying) throw new InvalidOperationException("Undo or redo is already running.");
            IsReplaying = true;
            try
            {
                for (var i = 0; i < count && from.Count > 0; i++)
                {
                    var transaction = from[from.Count - 1];
                    from.RemoveAt(from.Count - 1);
                    action(transaction);
                    to.Add(transaction);
                }
            }
            finally
            {
                IsReplaying = false;
                RaiseChanged();
            }
        }

        private void RaiseChanged()
        {
            OnPropertyChanged(nameof(UndoStackCount));
            OnPropertyChanged(nameof(RedoStackCount));
            OnPropertyChanged(nameof(CanUndo));
            OnPropertyChanged(nameof(CanRedo));
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        private sealed class Scope : IDisposable
        {
            private Action _onDispose;

            public Scope(Action onDispose) => _onDispose = onDispose;

            public void Dispose()
            {
                _onDispose?.Invoke();
                _onDispose = null;
            }
        }
    }
}
