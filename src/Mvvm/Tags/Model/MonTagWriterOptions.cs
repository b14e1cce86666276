/*
 * Bundles the tag that a value will be written to with two observables that push that tag's
 * current value and its runtime status.
 */
using System;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Model
{
    using Briretec.Mos.Core.DataSources;
    using Briretec.Mos.Core.Tags;

    public class MonTagWriterOptions
    {
        public MonTagWriterOptions(MonTag target, IObservable<Object> valueNotifier, IObservable<MonRuntimeValueStatus> statusNotifier)
        {
            // A null for any of the three arguments throws ArgumentNullException. The properties
            // are get-only, so the bundle cannot change after construction.
            Target = target ?? throw new ArgumentNullException(nameof(target));
            ValueNotifier = valueNotifier ?? throw new ArgumentNullException(nameof(valueNotifier));
            StatusNotifier = statusNotifier ?? throw new ArgumentNullException(nameof(statusNotifier));
        }

        #region Properties

        public MonTag Target { get; }
        public IObservable<Object> ValueNotifier { get; }
        public IObservable<MonRuntimeValueStatus> StatusNotifier { get; }

        #endregion
    }
}
