// Stand-in for the maker's device library: OPC UA client data addresses.
using System.Globalization;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.OpcUaClient.Addresses
{
    /// <summary>
    /// A node with a numeric identifier ("ns=3;i=1001").
    /// </summary>
    public class MonOpcUaClientNumericDataAddressPrototype : MonOpcUaClientDataAddressPrototype
    {
        private uint _address;

        public MonOpcUaClientNumericDataAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        public uint Address
        {
            get => _address;
            set
            {
                SetTextProperty(ref _address, value, nameof(Address));
            }
        }

        protected override string IdentifierText => "i=" + Address.ToString(CultureInfo.InvariantCulture);
    }
}
