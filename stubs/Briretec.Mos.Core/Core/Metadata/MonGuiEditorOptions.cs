// Stand-in for the maker's core library: how the property viewer edits a property.
namespace Briretec.Mos.Core.Metadata
{
    /// <summary>
    /// Kind of editor the property viewer builds for a property.
    /// </summary>
    public enum MonGuiEditorOptions
    {
        /// <summary>Standard editor chosen from the property type (text, number, enum list); booleans get none.</summary>
        None,
        /// <summary>A boolean edited with a check box.</summary>
        CheckBox,
        /// <summary>A boolean edited with a Yes/No combo box.</summary>
        ComboBox,
        /// <summary>No standard editor: the viewer of the object builds its own.</summary>
        CustomEditor,
        /// <summary>A standard editor laid out as an option of the editor before it (small margin).</summary>
        Static,
    }
}
