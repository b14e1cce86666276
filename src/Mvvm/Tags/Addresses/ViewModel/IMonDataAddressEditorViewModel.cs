using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.DataAddress;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel
{
    /// <summary>
    /// Editor of a tag address shown in the address editor window; it is initialized with a
    /// prototype and returns the edited one.
    /// </summary>
    public interface IMonDataAddressEditorViewModel : IMonViewModelBase
    {
        /// <summary>
        /// The address made from the editor's fields.
        /// </summary>
        IMonDataAddressPrototype GetResult();
    }
}
