// Stand-in for the maker's core library: attribute placing a property on a sub-page of its category.
using System;

namespace Briretec.Mos.Core.Metadata
{
    /// <summary>
    /// Puts a property on the named sub-page of its category in the property viewer. The
    /// <see cref="MonObjectPropertyMetadata.SubCategory"/> of the metadata takes precedence.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class MonSubCategoryAttribute : Attribute
    {
        public MonSubCategoryAttribute(string name)
        {
            Name = name;
        }

        /// <summary>Title of the sub-page.</summary>
        public string Name { get; }
    }
}
