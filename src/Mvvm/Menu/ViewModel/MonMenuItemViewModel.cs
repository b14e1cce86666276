/*
 * Holds one menu entry: a title, a command with its parameter, and child entries of the same type,
 * so entries nest into a tree. Each settable property goes through ReactiveUI's
 * RaiseAndSetIfChanged, which stores the value and raises a change notification only when the
 * value differs.
 */
using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel.Collections;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Menu.ViewModel
{
    public class MonMenuItemViewModel : MonViewModelBase<MonFakeModel>, IMonIndexInfoProvider
    {
        private object _commandParameter;
        private string _title;
        private ICommand _command;
        private MonOrderedObservableCollection<MonMenuItemViewModel> _subItems;

        public override void Dispose()
        {
            base.Dispose();
            // The child collection is created only in InitializeCore, so an item disposed before
            // initialization has no collection; the null-conditional call covers that case.
            SubItems?.Dispose();
        }

        protected override void InitializeCore(MonFakeModel model)
        {
            base.InitializeCore(model);
            // Each initialization creates a new empty collection, so children can only be added
            // after this call. Before it, SubItems is null.
            SubItems = new MonOrderedObservableCollection<MonMenuItemViewModel>();
        }

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public MonOrderedObservableCollection<MonMenuItemViewModel> SubItems
        {
            get => _subItems;
            private set => this.RaiseAndSetIfChanged(ref _subItems, value);
        }

        public ICommand Command
        {
            get => _command;
            set => this.RaiseAndSetIfChanged(ref _command, value);
        }

        public object CommandParameter
        {
            get => _commandParameter;
            set => this.RaiseAndSetIfChanged(ref _commandParameter, value);
        }

        /// <summary>
        /// Created once per item and never replaced, so it needs no change notification.
        /// </summary>
        public IMonIndexInfo Index { get; } = new MonHybridIndexInfo(1);
    }
}
