/*
 * Edits a variable address by passing the variable name straight to the wrapped prototype; data
 * type and qualifier come from the base model.
 */
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Stores.DataConnectors.Addresses;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Model
{
    /// <summary>
    /// Variable address: a named variable the requester's query template returns.
    /// </summary>
    [DisplayName("Variable Address")]
    public class MonVariableAddressModel : MonConnectorAddressModelBase<IMonVariableAddressPrototype>
    {
        public MonVariableAddressModel(IMonVariableAddressPrototype prototype) : base(prototype)
        {
        }

        [Category("Address")]
        [DisplayName("Variable Name")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string VariableName
        {
            get => Prototype.VariableName;
            set
            {
                // The name is stored as typed, with no check here, and the change is raised so the
                // viewer shows the new value.
                Prototype.VariableName = value;
                this.RaisePropertyChanged();
            }
        }
    }
}
