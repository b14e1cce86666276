/*
 * Wraps one tag tuple for display in the tag-set list and keeps a readable text showing its key
 * and value.
 */
using System.ComponentModel;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Stores.Influx.DataAddresses;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel
{
    public class MonInfluxTagsetCollectionItemViewModel : MonCollectionItem<MonInfluxConnectorTagAddressTuplePrototype>
    {
        private string _displayText;

        protected override void InitializeCore(MonInfluxConnectorTagAddressTuplePrototype model)
        {
            base.InitializeCore(model);

            UpdateDisplayText();
        }

        protected override void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelPropertyChanged(sender, e);

            // Recomputed on every model property change, even unrelated ones. RaiseAndSetIfChanged
            // raises no notification when the text comes out the same.
            UpdateDisplayText();
        }

        private void UpdateDisplayText()
        {
            // For TagKey "host" and TagValue "a" this gives "(key=host, value=a)". A null key or
            // value is rendered as empty text.
            DisplayText = $"(key={Model.TagKey}, value={Model.TagValue})";
        }

        public string DisplayText
        {
            get => _displayText;
            private set => this.RaiseAndSetIfChanged(ref _displayText, value);
        }
    }
}
