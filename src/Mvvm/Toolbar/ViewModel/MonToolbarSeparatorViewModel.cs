using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel
{
    /// <summary>
    /// Represents separator
    /// </summary>
    public class MonToolbarSeparatorViewModel : MonToolbarElementViewModel<MonFakeModel>
    {
    }
}
