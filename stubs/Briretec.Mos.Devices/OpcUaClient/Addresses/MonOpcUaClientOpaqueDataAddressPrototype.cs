// Stand-in for the maker's device library: OPC UA client data addresses.
using System;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Devices.OpcUaClient.Addresses
{
    /// <summary>
    /// A node with an opaque (byte string) identifier, written in base64 ("ns=2;b=AQID").
    /// </summary>
    public class MonOpcUaClientOpaqueDataAddressPrototype : MonOpcUaClientDataAddressPrototype
    {
        private byte[] _address = Array.Empty<byte>();

        public MonOpcUaClientOpaqueDataAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        public byte[] Address
        {
            get => _address;
            set
            {
                if (ValidationEnabled && (value == null || value.Length == 0))
                    throw new MonValidationException(GetType().GetProperty(nameof(Address)), "The identifier must not be empty.");
                SetTextProperty(ref _address, value, nameof(Address));
            }
        }

        protected override string IdentifierText => "b=" + Convert.ToBase64String(Address ?? Array.Empty<byte>());
    }
}
