// Stand-in for the maker's device library: OPC UA client data addresses.
using System;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Devices.OpcUaClient.Addresses
{
    /// <summary>
    /// A node with a GUID identifier ("ns=2;g=...").
    /// </summary>
    public class MonOpcUaClientGuidDataAddressPrototype : MonOpcUaClientDataAddressPrototype
    {
        private Guid _address;

        public MonOpcUaClientGuidDataAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        public Guid Address
        {
            get => _address;
            set
            {
                SetTextProperty(ref _address, value, nameof(Address));
            }
        }

        protected override string IdentifierText => "g=" + Address.ToString("D");
    }
}
