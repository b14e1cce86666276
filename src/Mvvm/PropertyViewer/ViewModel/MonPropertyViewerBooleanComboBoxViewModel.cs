/*
 * Boolean drop-down editor that hands the base combo box exactly two items, one mapped to true and
 * one to false. The captions come from the caller, or from a shared Yes/No pair when no captions
 * are given.
 */
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Common;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerBooleanComboBoxViewModel<TSource> : MonPropertyViewerComboBoxViewModel<TSource, bool>, IMonPropertyViewerBooleanComboBoxViewModel where TSource : class
    {
        /// <summary>
        /// A single static pair shared by every instance made with the parameterless constructor.
        /// </summary>
        private static readonly IEnumerable<MonComboBoxItemViewModel> YesNoItems = new[]
        {
            new MonComboBoxItemViewModel("Yes", true),
            new MonComboBoxItemViewModel("No", false),
        };

        public MonPropertyViewerBooleanComboBoxViewModel(string trueText, string falseText) : base(new []
        {
            new MonComboBoxItemViewModel(trueText, true), 
            new MonComboBoxItemViewModel(falseText, false), 
        })
        {
        }

        public MonPropertyViewerBooleanComboBoxViewModel() : base(YesNoItems)
        {
        }
    }
}
