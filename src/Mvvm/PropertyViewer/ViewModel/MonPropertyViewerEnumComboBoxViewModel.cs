/*
 * Combo box whose value is a System.Enum taken from caller-given items. The base class rejects a
 * null list, and the value starts as null.
 */
using System;
using System.Collections.Generic;
using ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerEnumComboBoxViewModel<TSource> : MonPropertyViewerComboBoxViewModel<TSource, System.Enum>, IMonPropertyViewerEnumComboBoxViewModel where TSource : class
    {
        public MonPropertyViewerEnumComboBoxViewModel(IEnumerable<MonComboBoxItemViewModel> items) : base(items)
        {
        }
    }
}
