/*
 * Edits a long bit mask as a list of check boxes. Row clicks arrive in CheckboxChanged and change
 * Value. OnValueChanged then pushes Value back to every row through SilentCheck, and
 * OnEnabledChanged clears or restores the checks shown. Checkboxes is created empty in
 * InitializeCore.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Briretec.Common.Utils;
using ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Common;
using MoreLinq;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerCheckListViewModel<TSource> : MonPropertyViewerInputControlViewModel<TSource, long>, IMonPropertyViewerCheckListViewModel
    {
        private ObservableCollection<MonPropertyViewerCheckListItemViewModel> _checkboxes;
        private string _header;

        protected override void InitializeCore(MonInputPropertyAccessor<TSource, long> model)
        {
            base.InitializeCore(model);

            Checkboxes = new ObservableCollection<MonPropertyViewerCheckListItemViewModel>();
        }

        protected override long DefaultValue => 0;

        protected override void OnValueChanged()
        {
            base.OnValueChanged();

            switch(Value) 
            {
                // -1 has every bit set, so every row is checked, the select-all row included.
                case -1:
                    Checkboxes.ForEach(x => x.SilentCheck(true));
                    break;
                // 0 clears every row, the select-all row included.
                case 0:
                    Checkboxes.ForEach(x => x.SilentCheck(false));
                    break;
                default:
                    Checkboxes.ForEach(x =>
                    {
                        // Other values check each row whose bit is set. For Value 5 (binary 101),
                        // the rows for bits 0 and 2 are checked and the row for bit 1 is not.
                        var nextState = Value.GetBit(x.BitIndex);
                        x.SilentCheck(nextState);
                    });
                    break;
            }
        }

        protected override void OnEnabledChanged()
        {
            base.OnEnabledChanged();

            // A disabled list shows no checks, but Value is left as it is and shows again when the
            // list is enabled; the IsInitialized test keeps this from running before Checkboxes exists.
            if(IsInitialized && !IsEnabled)
                Checkboxes.ForEach(x => x.SilentCheck(false));
            else if(IsInitialized)
                Checkboxes.ForEach(x => x.SilentCheck(Value == -1 || (Value != 0 && Value.GetBit(x.BitIndex))));
        }

        public void CheckboxChanged(MonPropertyViewerCheckListItemViewModel item, bool value)
        {
            if(item.BitIndex == -1)
            {
                Checkboxes.ForEach(x => x.SilentCheck(value));

                // The select-all row stores -1 (all bits set) or 0 instead of changing a single
                // bit.
                Value = value ? -1 : 0;

                return;
            }

            // Other rows change only their own bit. Checking bit 3 when Value is 0 gives 8.
            Value = Value.SetBit(item.BitIndex, value);
        }

        public ObservableCollection<MonPropertyViewerCheckListItemViewModel> Checkboxes
        {
            get => _checkboxes; 
            private set => this.RaiseAndSetIfChanged(ref _checkboxes, value);
            
        }

        public string Header
        {
            get => _header;
            set => this.RaiseAndSetIfChanged(ref _header, value);
        }
    }
}
