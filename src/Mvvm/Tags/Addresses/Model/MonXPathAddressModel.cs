/*
 * Edits an XPath address by passing the path straight to the wrapped prototype; data type and
 * qualifier come from the base model.
 */
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Stores.DataConnectors.Addresses;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Model
{
    /// <summary>
    /// XPath address: the value is picked out of the XML answer by a path.
    /// </summary>
    [DisplayName("XPath Address")]
    public class MonXPathAddressModel : MonConnectorAddressModelBase<MonXmlPathDataAddressPrototype>, IMonCommonPathDataAddress
    {
        public MonXPathAddressModel(MonXmlPathDataAddressPrototype prototype) : base(prototype)
        {
        }

        [Category("Address")]
        [DisplayName("XPath")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string Path
        {
            get => Prototype.Path;
            set
            {
                // The path is stored as typed, with no parsing here, and the change is raised so
                // the viewer shows the new text.
                Prototype.Path = value;
                this.RaisePropertyChanged();
            }
        }
    }
}
