/*
 * Wraps one method argument for display in a collection and keeps DisplayText equal to the text of
 * the argument's ID. Initialization subscribes to ID changes, and Dispose releases that
 * subscription together with the base resources.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Core.Method;
using Briretec.Mos.Core.ObjectModel;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Method.ViewModel
{
    /// <summary>
    /// Контекст с аргументом метода <see cref="IMonMethodArgument"/>.
    /// </summary>
    public class MonMethodArgumentItemViewModel<TModel> : MonContextCollectionItem<TModel>
        where TModel : IMonMethodArgument
    {
        #region private fields
        private string _displayText;
        private IDisposable _subscription;
        #endregion

        public override void Dispose()
        {
            base.Dispose();
            // Null-conditional because the subscription exists only after InitializeCore has run.
            _subscription?.Dispose();
        }

        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);

            // инициализация, отслеживающая изменение наименования аргумента
            _subscription = Model.WhenAnyValue(x => x.ID)
                .Subscribe(OnNextId);
        }
        
        /// <summary>
        /// WhenAnyValue emits the current ID as soon as it is subscribed, so DisplayText is filled
        /// right away and again on every rename.
        /// </summary>
        private void OnNextId(MonTextId newId)
        {
            DisplayText = newId.Text;
        }

        /// <summary>
        /// Текст, отображаемый в коллекции.
        /// </summary>
        public string DisplayText
        {
            get => _displayText;
            // PropertyChanged is raised only when the text actually differs.
            private set => this.RaiseAndSetIfChanged(ref _displayText, value);
        }
    }
}
