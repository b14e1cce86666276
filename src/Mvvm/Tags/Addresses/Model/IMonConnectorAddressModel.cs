using Briretec.Mos.Core.DataAddress;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Model
{
    /// <summary>
    /// Editable form of one kind of connector address.
    /// </summary>
    public interface IMonConnectorAddressModel
    {
        /// <summary>
        /// The address as edited.
        /// </summary>
        IMonDataAddressPrototype GetAddress();
    }
}
