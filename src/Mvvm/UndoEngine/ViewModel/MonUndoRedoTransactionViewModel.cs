/*
 * One entry of the undo or redo list. It holds a label that is fixed at construction and a
 * selection flag that the view can change. ToString returns the label, and each instance gets its
 * own index info built with 1.
 */
using System;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel.Collections;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.UndoEngine.ViewModel
{
    public class MonUndoRedoTransactionViewModel : MonViewModelBase<MonFakeModel>, IMonIndexInfoProvider
    {
        public IMonIndexInfo Index { get; } = new MonHybridIndexInfo(1);

        public MonUndoRedoTransactionViewModel(string label)
        {
            Label = label;
        }

        /// <summary>
        /// Backing field for IsSelected; changes raise property notifications through
        /// RaiseAndSetIfChanged.
        /// </summary>
        private bool _isSelected;

        public override string ToString()
        {
            return Label;
        }

        #region Properties

        public string Label { get; private set; }

        public bool IsSelected
        {
            get => _isSelected;
            set => this.RaiseAndSetIfChanged(ref _isSelected, value);
        }

        #endregion
    }
}
