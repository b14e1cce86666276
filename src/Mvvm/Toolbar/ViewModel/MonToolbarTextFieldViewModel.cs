/*
 * Pushes what the user types into a toolbar text field onto a property of a target object. After
 * initialization, every Text change is throttled on the main thread scheduler. It is then bound to
 * the property, conversion hint and converter that the model describes, so only a value left
 * unchanged for WaitMilliseconds reaches Target. Target and WaitMilliseconds are read only when
 * the binding is built, so they must be set before initialization.
 */
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;
using ReactiveUI;
using System;
using System.Linq.Expressions;
using System.Reactive.Linq;

namespace Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel
{
    /// <summary>
    /// Represents text field
    /// </summary>
    public class MonToolbarTextFieldViewModel<TTarget, TValue> :
        MonToolbarElementViewModel<MonBindToDescriptor<TTarget, TValue>>,
        IMonToolbarTextFieldViewModel
        where TTarget : class
    {
        private string _text;
        private string _watermark;
        private IDisposable _binding;
        private TTarget _target;
        private int _waitMilliseconds = DefaultDueTime.Milliseconds;

        public override void Dispose()
        {
            base.Dispose();

            // Disposing the binding stops any further writes to Target.
            _binding?.Dispose();
        }

        protected override void InitializeCore(MonBindToDescriptor<TTarget, TValue> model)
        {
            base.InitializeCore(model);

            // For example, with WaitMilliseconds at 300, typing "abc" quickly writes only "abc",
            // once, 300 ms after the last keystroke. WhenAnyValue also emits the current Text, so
            // the initial value is written after the same delay.
            _binding = this
                .WhenAnyValue(x => x.Text)
                .Throttle(TimeSpan.FromMilliseconds(WaitMilliseconds), RxApp.MainThreadScheduler)
                .BindTo(Target, model.Property, model.ConversionHint, model.Converter );
        }        

        public TTarget Target
        {
            get => _target;
            set => this.RaiseAndSetIfChanged(ref _target, value);
        }

        public string Text
        {
            get => _text;
            set => this.RaiseAndSetIfChanged(ref _text, value);
        }

        public string Watermark
        {
            get => _watermark;
            set => this.RaiseAndSetIfChanged(ref _watermark, value);
        }

        public int WaitMilliseconds
        {
            get => _waitMilliseconds;
            set => this.RaiseAndSetIfChanged(ref _waitMilliseconds, value);
        }
    }
}
