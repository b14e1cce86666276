// Stand-in for the maker's core library: attribute giving one property its property viewer metadata.
using System;
using Briretec.Mos.Core.Metadata;

namespace Briretec.Mos.Core.ObjectModel.Attributes
{
    /// <summary>
    /// Declares the <see cref="MonObjectPropertyMetadata"/> of a property in place, e.g.
    /// <c>[MonPropertyMetadata(MonGuiEditorOptions.CheckBox, Alias = "Enabled")]</c>. Read by
    /// <see cref="MonObjectMetadata"/>; properties follow their declaration order, base class first,
    /// then <see cref="Order"/> within a class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class MonPropertyMetadataAttribute : Attribute
    {
        public MonPropertyMetadataAttribute(MonGuiEditorOptions editorOptions = MonGuiEditorOptions.None)
        {
            EditorOptions = editorOptions;
        }

        /// <summary>Kind of editor built for the property.</summary>
        public MonGuiEditorOptions EditorOptions { get; }

        /// <summary>False keeps the property out of the property viewer. Default true.</summary>
        public bool HasGuiEditor { get; set; } = true;

        /// <summary>Label shown instead of the property name.</summary>
        public string Alias { get; set; }

        /// <summary>Sub-page of the category.</summary>
        public string SubCategory { get; set; }

        /// <summary>Position among the annotated properties of the same class (stable sort; default 0).</summary>
        public int Order { get; set; }

        /// <summary>
        /// Makes the metadata this attribute declares.
        /// </summary>
        public MonObjectPropertyMetadata ToMetadata()
        {
            return new MonObjectPropertyMetadata(HasGuiEditor, EditorOptions) { Alias = Alias, SubCategory = SubCategory };
        }
    }
}
