/*
 * One row of a bit-flag check list. A row stands for a single bit of the parent's value, or for
 * all bits at once when its bit index is -1. User changes to IsChecked are reported to the parent,
 * which updates its value, and the parent pushes state back to the row through SilentCheck.
 */
using ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Common;
using System;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerCheckListItemViewModel: MonViewModelBase<MonFakeModel>
    {
        #region Data members

        private readonly IMonPropertyViewerCheckListViewModel _parent;
        private string _title;
        private bool _isChecked;

        #endregion
        /// <param name="bitIndex">The bit index to inspect
        /// '-1' means row is a "select all" shortcut
        /// '0' will be the least-significant bit, '31' will be the most significant
        /// on a 32bit integer.
        /// </param>
        public MonPropertyViewerCheckListItemViewModel(IMonPropertyViewerCheckListViewModel parent, int bitIndex)
        {
            _parent = parent;
            // Indexes below -1 are rejected, and -1 itself marks the select-all row.
            if (bitIndex < -1)
                throw new ArgumentOutOfRangeException(nameof(bitIndex));

            BitIndex = bitIndex;
        }

        /// <summary>
        /// Stores the state without calling the parent, so updates that come from the parent do not
        /// loop back into CheckboxChanged.
        /// </summary>
        public void SilentCheck(bool state)
        {
            _isChecked = state;

            this.RaisePropertyChanged(nameof(IsChecked));
        }

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public int BitIndex
        {
            get;
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _parent.CheckboxChanged(this, value);
                this.RaiseAndSetIfChanged(ref _isChecked, value);
            }
        }
    }
}
