// Stand-in for the maker's core library: how prototypes are made.
using System;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Options for making a prototype (a detached value object such as an address or a converter).
    /// </summary>
    [Flags]
    public enum MonPrototypeSettings
    {
        None = 0,
        /// <summary>Nested prototypes are copied too, not shared.</summary>
        Deep = 1,
        /// <summary>Property setters validate their values (throwing MonValidationException).</summary>
        Validation = 2,
        DeepWithValidation = Deep | Validation
    }
}
