/*
 * Represents one entry of a toolbar drop-down menu, whose command comes from an observable model:
 * each emitted ICommand replaces Command. An entry carries a Title, an optional CommandParameter
 * and its own sorted MenuItems collection, which starts empty when initialized. AlphanumericId is
 * the key that a parent's sorted collection orders entries by. It combines a weight based on
 * whether the entry has sub-items with an alphanumeric expression built from the title. Dispose
 * ends the command subscription and disposes the sub-item collection.
 */
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel
{
    /// <summary>
    /// Represents a linear button item ViewModel
    /// </summary>
    public class MonToolbarDropDownMenuItemViewModel :
        MonViewModelBase<IObservable<ICommand>>,
        IMonIndexInfoProvider
    {
        // attributes
        private object _commandParameter;
        private string _title;
        private ICommand _command;
        private IDisposable _commandSubscriber;
        private MonSortedObservableCollection<MonToolbarDropDownMenuItemViewModel, MonWeightedAlphanumericItem> _menuItems;
        /// <summary>
        /// Lazily built sort key, cached after its first read.
        /// </summary>
        private MonWeightedAlphanumericItem _alphanumericId;

        public IMonIndexInfo Index { get; } = new MonHybridIndexInfo(1);

        public override void Dispose()
        {
            base.Dispose();

            _commandSubscriber?.Dispose();
            // The sub-item collection is owned by this entry, so it is disposed together with it.
            _menuItems?.Dispose();
        }

        /// <inheritdoc/>
        protected override void InitializeCore(IObservable<ICommand> model)
        {
            base.InitializeCore(model);

            _commandSubscriber = model.Subscribe(OnNextCommand);

            // Sub-items are ordered by their own AlphanumericId, and the collection starts with no
            // items.
            MenuItems = new MonSortedObservableCollection<MonToolbarDropDownMenuItemViewModel, MonWeightedAlphanumericItem>(Comparer<MonWeightedAlphanumericItem>.Default, x => x.AlphanumericId, null);
        }

        private void OnNextCommand(ICommand newCommand)
        {
            Command = newCommand;
        }

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public ICommand Command
        {
            get => _command;
            // Only the model stream sets the command, so a view can bind to it but cannot replace
            // it.
            private set => this.RaiseAndSetIfChanged(ref _command, value);
        }

        public object CommandParameter
        {
            get => _commandParameter;
            set => this.RaiseAndSetIfChanged(ref _commandParameter, value);
        }

        public MonWeightedAlphanumericItem AlphanumericId
        {
            get
            {
                // The key is computed once and cached. Later changes to Title or MenuItems do not
                // update it, so set both before the entry is first sorted.
                if (_alphanumericId is null)
                {
                    // The weight is 1 when the entry has no sub-items and 0 when it has some. This
                    // read relies on MenuItems having been created by InitializeCore.
                    int w = MenuItems.IsEmpty() ? 1 : 0;
                    var v = MonAlphanumericExpression.GenerateFromString(Title);
                    _alphanumericId = new MonWeightedAlphanumericItem(w, v);
                }

                return _alphanumericId;
            }
        }

        public MonSortedObservableCollection<MonToolbarDropDownMenuItemViewModel, MonWeightedAlphanumericItem> MenuItems
        {
            get => _menuItems;
            private set => this.RaiseAndSetIfChanged(ref _menuItems, value);
        }
    }
}
