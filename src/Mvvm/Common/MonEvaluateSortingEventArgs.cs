/*
 * Carries two non-null subjects for evaluating a sort, plus a previous index that starts at -1.
 * IsFirstStage stays true until a handler assigns PreviousIndex. Because the setter accepts only
 * values of 0 or more, the event data can never go back to the first stage once an index is set.
 */
using System;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
    public class MonEvaluateSortingEventArgs<TSubject> : EventArgs
    {
        private int _previousIndex = -1;

        public MonEvaluateSortingEventArgs(TSubject previousSubject, TSubject nextSubject) 
        {
            if (previousSubject == null)
                throw new ArgumentNullException(nameof(previousSubject)); 
            PreviousSubject = previousSubject;
            if (nextSubject == null)
                throw new ArgumentNullException(nameof(nextSubject));
            NextSubject = nextSubject;
        }

        public bool IsFirstStage => PreviousIndex < 0;

        public TSubject PreviousSubject { get; }

        public int PreviousIndex
        {
            get => _previousIndex;
	        set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException(nameof(value));
                _previousIndex = value;
            }
        }

        public TSubject NextSubject { get; }
    }
}
