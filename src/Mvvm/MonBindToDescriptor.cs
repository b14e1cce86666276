/*
 * Bundles a property expression on TTarget with an optional binding type converter and conversion
 * hint, all set once in the constructor and exposed read-only.
 */
using System;
using System.Linq.Expressions;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm
{
    public class MonBindToDescriptor<TTarget, TValue>
    {
        /// <summary>
        /// Converter and hint default to null when omitted; the expression is stored as given,
        /// without checks.
        /// </summary>
        public MonBindToDescriptor(Expression<Func<TTarget, TValue>> property, IBindingTypeConverter converter = null, object? conversionHint = null)
        {
            this.Property = property;
            this.Converter = converter;
            this.ConversionHint = conversionHint;
        }

        public Expression<Func<TTarget, TValue>> Property { get; }

        public IBindingTypeConverter Converter { get; }

        public object? ConversionHint { get; }
    }
}
