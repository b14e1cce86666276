/*
 * Shows the text of a client access entry's role ID. DisplayText is kept in step with the model's
 * Role and Role.ID through a ReactiveUI subscription that is made at initialization and disposed
 * with the item.
 */
using System;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Core.Security;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.ClientAccess.ViewModel
{
    public class MonClientAccessContextCollectionItemViewModel : MonCollectionItem<MonLocalClientAccessInfo>
    {
        private string _displayText;
        private IDisposable _subscription;

        public override void Dispose()
        {
            base.Dispose();
            _subscription?.Dispose();
        }

        protected override void InitializeCore(MonLocalClientAccessInfo model)
        {
            base.InitializeCore(model);
            // Re-evaluates when either the role or its ID changes, and a null role yields null
            // text.
            _subscription = Model.WhenAnyValue(x => x.Role, x => x.Role.ID, (role, id) => role?.ID.Text)
                .Subscribe(OnNext);
        }

        private void OnNext(string displayText)
        {
            DisplayText = displayText;
        }

        public string DisplayText
        {
            get => _displayText;
            private set => this.RaiseAndSetIfChanged(ref _displayText, value);
        }
    }
}
