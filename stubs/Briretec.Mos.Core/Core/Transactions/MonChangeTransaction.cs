// Stand-in for the maker's core library: undoable edits.
using System;
using System.Collections.Generic;

namespace Briretec.Mos.Core.Transactions
{
    /// <summary>
    /// One undoable step of the change tracker: a text for the undo list and the actions that
    /// reverse and repeat it. Grouped edits (see <see cref="MonChangeTracker.BeginTransaction"/>)
    /// hold several actions, undone in reverse order.
    /// </summary>
    public class MonChangeTransaction
    {
        private readonly List<(Action Undo, Action Redo)> _steps = new();

        public MonChangeTransaction(string displayText)
        {
            DisplayText = displayText;
        }

        /// <summary>
        /// Text shown in the undo/redo lists, e.g. "Rename 'Tag1' to 'Tag2'".
        /// </summary>
        public string DisplayText { get; internal set; }

        /// <summary>
        /// Number of recorded actions.
        /// </summary>
        public int StepCount => _steps.Count;

        internal void Add(Action undo, Action redo) => _steps.Add((undo, redo));

        internal void Undo()
        {
            for (var i = _steps.Count - 1; i >= 0; i--) _steps[i].Undo();
        }

        internal void Redo()
        {
            foreach (var step in _steps) step.Redo();
        }

        public override string ToString() => DisplayText;
    }
}
