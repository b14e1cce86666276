// Stand-in for the maker's device library: S7 data addresses.
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Devices.S7.Addresses
{
    /// <summary>
    /// An address in a data block ("DB1.10:DINT").
    /// </summary>
    public class MonS7DataBlockAddressPrototype : MonS7DataAddressPrototype, IMonS7DataBlockAddress
    {
        private ushort _dbNumber = 1;

        public MonS7DataBlockAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        public override MonS7MemoryType MemoryType => MonS7MemoryType.DataBlock;

        [MonRangeValidation(1, 65535)]
        public ushort DbNumber
        {
            get => _dbNumber;
            set
            {
                if (ValidationEnabled) MonPropertyValidation.Validate(this, nameof(DbNumber), value);
                SetTextProperty(ref _dbNumber, value, nameof(DbNumber));
            }
        }

        protected override string AreaText => $"DB{DbNumber}.";
    }
}
