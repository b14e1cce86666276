// Stand-in for the maker's core library: marker of a property setter checked by its validation attributes.
using System;

namespace Briretec.Mos.Core.Aspects
{
    /// <summary>
    /// Marks a property setter whose new value is checked against the property's
    /// <see cref="Briretec.Mos.Core.Validation.MonValidationAttribute"/>s before it is stored.
    /// Nothing weaves the check in here: the setter, or the owner's data-error support, calls
    /// <see cref="Briretec.Mos.Core.Infrastructure.Validation.MonPropertyValidation"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class MonSetterValidationAspectAttribute : Attribute
    {
    }
}
