using System;
using System.Collections.Generic;
using ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.DataTypes;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    /// <summary>
    /// ViewModel for understanding a list of items in a drop-down combobox
    /// </summary>
    /// <typeparam name="TTarget">The type of dependency property to edit.</typeparam>
    public abstract class MonPropertyViewerComboBoxViewModel<TSource, TTarget> : MonPropertyViewerInputControlViewModel<TSource, TTarget>, IMonPropertyViewerComboBoxViewModel<TTarget> where TSource:class
    {
        /// <summary>
        /// Items must not be null, but an empty list is accepted. The sequence is kept as given and
        /// is not copied.
        /// </summary>
        protected MonPropertyViewerComboBoxViewModel(IEnumerable<MonComboBoxItemViewModel> items)
        {
            Items = items ?? throw new ArgumentNullException(nameof(items));
        }

        public IEnumerable<MonComboBoxItemViewModel> Items
        {
            get;
        }

        /// <summary>
        /// default means null for reference targets, false for bool and the zero value for other
        /// structs.
        /// </summary>
        protected override TTarget DefaultValue => default;
    }
}
