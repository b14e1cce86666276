/*
 * Shows a REST shared header as "Header: Text". The text is recomputed after initialization and
 * after every property change on the model. Changes are raised through ReactiveUI so bound views
 * refresh.
 */
using System.ComponentModel;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.DataConnectors;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Devices.ViewModel
{
    public class MonRestHeaderItemViewModel : MonCollectionItem<IMonRestSharedHeader>
    {
        protected override void ModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            base.ModelPropertyChanged(sender, e);
            UpdateDisplayName();
        }

        protected override void InitializeCore(IMonRestSharedHeader model)
        {
            base.InitializeCore(model);
            UpdateDisplayName();
        }

        private void UpdateDisplayName()
        {
            // For example, Header "Accept" and Text "application/json" give "Accept:
            // application/json". Null parts concatenate as empty strings.
            DisplayText = Model.Header + ": " + Model.Text;
        }
        private string? _displayText;
        public string? DisplayText
        {
            get => _displayText;
            private set => this.RaiseAndSetIfChanged(ref _displayText, value);
        }
    }
}
