// Stand-in for the maker's core library: what the property viewer needs to know about one property.
using System.Collections.Generic;

namespace Briretec.Mos.Core.Metadata
{
    /// <summary>
    /// Describes how one property of an object is shown in the property viewer. The category comes
    /// from the property's <see cref="System.ComponentModel.CategoryAttribute"/>, the order from the
    /// type's ordered property list (<see cref="MonObjectMetadata.GetPropertiesOrderedList"/>).
    /// </summary>
    public class MonObjectPropertyMetadata
    {
        public MonObjectPropertyMetadata(bool hasGuiEditor, MonGuiEditorOptions editorOptions)
        {
            HasGuiEditor = hasGuiEditor;
            EditorOptions = editorOptions;
        }

        /// <summary>
        /// True when the property viewer shows an editor for the property.
        /// </summary>
        public bool HasGuiEditor { get; }

        /// <summary>
        /// Kind of editor built for the property.
        /// </summary>
        public MonGuiEditorOptions EditorOptions { get; }

        /// <summary>
        /// Label shown instead of the property name; null keeps the DisplayName attribute or the name.
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        /// Sub-page of the category the property goes to; null for the category page itself.
        /// </summary>
        public string SubCategory { get; set; }

        /// <summary>
        /// Choices of an enum property as label to value, replacing the viewer's list for the enum type; null for none.
        /// </summary>
        public IDictionary<string, object> CustomItems { get; set; }
    }
}
