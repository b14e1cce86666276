// Stand-in for the maker's core library: code annotation saying a value may be null.
using System;

namespace Briretec.Mos.Core.Annotations
{
    /// <summary>
    /// Marks a parameter, field, property or return value whose value may be null.
    /// Documentation only; nothing checks it at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.ReturnValue | AttributeTargets.Method)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
