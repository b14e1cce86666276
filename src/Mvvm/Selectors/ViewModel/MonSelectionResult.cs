/*
 * Read-only holder that packs a dialog result, a selected value of any type and a subgroup flag
 * into one object, each set once in the constructor.
 */
using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel
{
    public class MonSelectionResult<T>
    {
        #region Constructors

        /// <summary>
        /// No argument is checked, so selection may be null when T is a reference type.
        /// </summary>
        public MonSelectionResult(MonEditorDialogResult result, T selection, bool useSubgroups)
        {
            Result       = result;
            Selection    = selection;
            UseSubgroups = useSubgroups;
        }


        #endregion
        
        #region Public Properties

        public MonEditorDialogResult Result { get; }
        public T                     Selection          { get; }
        public bool                  UseSubgroups       { get; }


        #endregion
    }
}
