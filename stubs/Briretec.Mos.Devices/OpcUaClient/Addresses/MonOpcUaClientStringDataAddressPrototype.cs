// Stand-in for the maker's device library: OPC UA client data addresses.
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Devices.OpcUaClient.Addresses
{
    /// <summary>
    /// A node with a string identifier ("ns=2;s=Line1/Speed").
    /// </summary>
    public class MonOpcUaClientStringDataAddressPrototype : MonOpcUaClientDataAddressPrototype
    {
        private string _address = string.Empty;

        public MonOpcUaClientStringDataAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        public string Address
        {
            get => _address;
            set
            {
                if (ValidationEnabled && string.IsNullOrWhiteSpace(value))
                    throw new MonValidationException(GetType().GetProperty(nameof(Address)), "The identifier must not be empty.");
                SetTextProperty(ref _address, value, nameof(Address));
            }
        }

        protected override string IdentifierText => "s=" + Address;
    }
}
