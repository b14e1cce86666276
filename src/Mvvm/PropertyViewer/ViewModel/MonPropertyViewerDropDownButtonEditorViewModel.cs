/*
 * Base for an input control shown as a button with a drop-down menu. InitializeCore builds
 * ClickCommand and an empty sorted MenuItems. Each menu item added later gets that same command
 * together with its own parameter, and subclasses do the actual work in ClickCommandHandler.
 * Dispose releases both the command and the menu.
 */
using MoreLinq;
using ReactiveUI;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public abstract class MonPropertyViewerDropDownButtonEditorViewModel<TSource, TTargetValue> : MonPropertyViewerInputControlViewModel<TSource, TTargetValue>, IMonPropertyViewerDropDownButtonEditorViewModel
    {
        private ICommand _clickCommand;
        private MonSortedObservableCollection<MonToolbarDropDownMenuItemViewModel, MonWeightedAlphanumericItem> _menuItems;

        /// <summary>
        /// Receives the command parameter. The command awaits the returned task, so a subclass that
        /// finishes synchronously can return a completed task.
        /// </summary>
        protected abstract Task ClickCommandHandler(object parameter);

        public override void Dispose()
        {
            base.Dispose();

            // Both may still be null if Dispose runs before InitializeCore, which is why the null
            // checks are there.
            var cmd = ClickCommand;
            cmd?.DisposeCommand();

            MenuItems?.Dispose();
        }

        protected override void InitializeCore(MonInputPropertyAccessor<TSource, TTargetValue> model)
        {
            base.InitializeCore(model);
            // Whether the command is enabled follows the observable from ClickCommandCanExecute,
            // taken once at this point.
            ClickCommand = ReactiveCommand.CreateFromTask<object>(
                async p =>
                {
                    await ClickCommandHandler(p);
                }
                ,ClickCommandCanExecute());

            // Items are kept sorted by their AlphanumericId using the default comparer.
            MenuItems = new MonSortedObservableCollection<MonToolbarDropDownMenuItemViewModel, MonWeightedAlphanumericItem>(Comparer<MonWeightedAlphanumericItem>.Default, x => x.AlphanumericId);
        }

        /// <summary>
        /// Requires InitializeCore to have run first, because it uses the ClickCommand and
        /// MenuItems created there.
        /// </summary>
        public void AddMenuItem(string title, object commandParameter)
        {
            var item = new MonToolbarDropDownMenuItemViewModel()
            {
                Title = title,
                CommandParameter = commandParameter
            };
            
            item.Initialize(Observable.Return(ClickCommand));
            MenuItems.Add(item);
        }

        /// <summary>
        /// By default the command is always enabled; override this to gate it.
        /// </summary>
        protected virtual IObservable<bool> ClickCommandCanExecute()
        {
            return Observable.Return(true);
        }

        public ICommand ClickCommand
        {
            get => _clickCommand; 
            private set => this.RaiseAndSetIfChanged(ref _clickCommand, value);
        }

        public MonSortedObservableCollection<MonToolbarDropDownMenuItemViewModel, MonWeightedAlphanumericItem> MenuItems
        {
            get => _menuItems; private set => this.RaiseAndSetIfChanged(ref _menuItems, value);
        }
    }
}
