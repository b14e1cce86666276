/*
 * Combo box over System.Enum values with an empty item list, so it can be built without arguments
 * or a source type.
 */
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerDesignComboBoxViewModel : MonPropertyViewerComboBoxViewModel<object, System.Enum>
    {
        public MonPropertyViewerDesignComboBoxViewModel() : base(new List<MonComboBoxItemViewModel>())
        {
        }
    }
}
