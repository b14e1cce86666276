using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.GroupAction.ViewModel
{
    /// <summary>
    /// Editor of one group action; covariant, so any settings type can be read as its base.
    /// </summary>
    public interface IMonGroupActionViewModel<out TModel> : IMonKnownViewModel<TModel>
    {
        /// <summary>
        /// Gets the command that edits the value converter of the settings.
        /// </summary>
        ICommand EditConverterCommand { get; }
    }
}
