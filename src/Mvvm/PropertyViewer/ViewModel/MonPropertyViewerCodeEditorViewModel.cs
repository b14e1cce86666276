/*
 * Text editor whose value is a string that starts out empty. It also has a changeable
 * syntax-highlighting name that views can bind to.
 */
using ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerCodeEditorViewModel<TSource> : MonPropertyViewerInputControlViewModel<TSource, string>, IMonPropertyViewerCodeEditorViewModel
    {
        protected override string DefaultValue => string.Empty;

        /// <summary>
        /// JavaScript is used until another name is set.
        /// </summary>
        private string _syntaxHighlighting = "JavaScript";

        public string SyntaxHighlighting
        {
            get => _syntaxHighlighting;
            set => this.RaiseAndSetIfChanged(ref _syntaxHighlighting, value);
        }
    }
}
