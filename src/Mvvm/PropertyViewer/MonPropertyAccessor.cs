using System;
using System.Reactive;

using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer
{
    /// <summary>
    /// Wraps a typed getter, setter and change notifier for one editable property of a TSource
    /// owner.
    /// </summary>
    public class MonPropertyAccessor<TSource, TTargetValue> : MonPropertyViewerControlModel
    {
        public MonPropertyAccessor(Func<TSource, IObservable<Unit>> notifier, Func<TSource, TTargetValue> getSelector, Action<TSource, TTargetValue> set, IObservable<bool> enabler) : base(enabler)
        {
            // All three delegates are checked here, so they are never null after construction.
            Notifier = notifier ?? throw new ArgumentNullException(nameof(notifier));
            GetSelector = getSelector ?? throw new ArgumentNullException(nameof(getSelector));
            Set = set ?? throw new ArgumentNullException(nameof(set));
        }

        /// <summary>
        /// Gets the value of the property.
        /// </summary>
        /// <param name="source">Property owner.</param>
        /// <returns>Property value.</returns>
        public TTargetValue GetValue(TSource source)
        {
            // The constructor rejects a null getSelector, so this check always passes and the
            // throw below is not reached.
            if (GetSelector is { } tmp)
            {
                return tmp(source);
            }

            throw new InvalidOperationException("Can't convert value from source");
        }

        /// <summary>
        /// Sets the value of the property.
        /// </summary>
        /// <param name="source">Property owner.</param>
        /// <param name="value">Value to set.</param>
        public void SetValue(TSource source, TTargetValue value)
        {
            Set(source, value);
        }

        /// <summary>
        /// Gets a function that returns an observable that fires whenever the property value changes.
        /// </summary>
        public Func<TSource, IObservable<Unit>> Notifier { get; }

        /// <summary>
        /// Gets a function that returns the property value.
        /// </summary>
        public Func<TSource, TTargetValue> GetSelector { get; }

        /// <summary>
        /// Gets a function that sets the property value.
        /// </summary>
        public Action<TSource, TTargetValue> Set { get; }
    }
}
