/*
 * Checkbox editor for a boolean property of the source.
 */
using System.Reactive;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerCheckboxViewModel<TSource> : MonPropertyViewerInputControlViewModel<TSource, bool>, IMonPropertyViewerCheckboxViewModel
    {

        /// <summary>
        /// False is used when the base input control needs a default value.
        /// </summary>
        protected override bool DefaultValue { get; } = false;
    }

    
}
