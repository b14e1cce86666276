/*
 * Combo box whose value is a string chosen from caller-given items. The base class rejects a null
 * list, and the value starts as null.
 */
using System.Collections.Generic;
using ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerTextComboBoxViewModel<TSource> : MonPropertyViewerComboBoxViewModel<TSource, string>, IMonPropertyViewerTextComboBoxViewModel where TSource : class
    {
        public MonPropertyViewerTextComboBoxViewModel(IEnumerable<MonComboBoxItemViewModel> items) : base(items)
        {
        }
    }
}
