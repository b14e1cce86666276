/*
 * Keeps a one-line DisplayText for a REST parameter in step with its model: the text is built when
 * the item is initialised and rebuilt on every model property change.
 */
using System.ComponentModel;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Stores.DataConnectors;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Devices.ViewModel
{
    public class MonRestParameterItemViewModel : MonCollectionItem<IMonRestParameter>
    {
        private string _displayText;


        /// <summary>
        /// The text is rebuilt on any model property change, not only Name, Value or Kind, after
        /// the base handling has run.
        /// </summary>
        protected override void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelPropertyChanged(sender, e);
            UpdateDisplayName();
        }

        protected override void InitializeCore(IMonRestParameter model)
        {
            // UpdateDisplayName reads Model, so it runs only after the base initialisation.
            base.InitializeCore(model);
            UpdateDisplayName();
        }

        private void UpdateDisplayName()
        {
            // For example, Name "id" and Value "7" give "id = 7 (" followed by the text of Kind
            // and ")"; a null Name or Value shows as empty text.
            DisplayText = string.Format("{0} = {1} ({2})", Model.Name, Model.Value, Model.Kind);
        }

        public string DisplayText
        {
            get => _displayText;
            // A change notification is raised only when the new text differs, so model events that
            // leave the text the same notify nothing.
            private set => this.RaiseAndSetIfChanged(ref _displayText, value);
        }
    }
}
