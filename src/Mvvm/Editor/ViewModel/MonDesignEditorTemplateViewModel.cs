/*
 * Concrete, parameterless editor template with an object model, suitable for design-time use.
 */
using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.Editor.ViewModel
{
    public sealed class MonDesignEditorTemplateViewModel : MonEditorTemplateViewModel<IMonViewModelBase, object>
    {
    }
}
