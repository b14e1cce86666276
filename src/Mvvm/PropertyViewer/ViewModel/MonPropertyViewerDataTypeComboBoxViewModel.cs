/*
 * Combo box whose value is a MonDataType. The caller supplies every item, and the base class
 * rejects a null list and defaults the value.
 */
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.DataTypes;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerDataTypeComboBoxViewModel<TSource> : MonPropertyViewerComboBoxViewModel<TSource, MonDataType>,IMonPropertyViewerDataTypeComboBoxViewModel where TSource : class
    {
        public MonPropertyViewerDataTypeComboBoxViewModel(IEnumerable<MonComboBoxItemViewModel> items) : base(items)
        {
        }
    }
}
