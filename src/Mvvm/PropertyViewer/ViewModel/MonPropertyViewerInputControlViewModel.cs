/*
 * Binds one editable property of the viewer's selected object to Value and writes edits back
 * through the accessor model. InitializeCore sets up two subscriptions. One swaps in the command
 * the accessor publishes. The other tracks the selected object, keeps it in _source when it is a
 * TSource, and listens to that source's notifier so outside changes reload Value through
 * OnNextValue. The Value setter turns thrown exceptions into errors on Value, and
 * _suspendNextValue stops the echo of its own write from reloading the field.
 */
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Utils;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public abstract class MonPropertyViewerInputControlViewModel<TSource, TTargetValue> : MonPropertyViewerControlViewModel<MonInputPropertyAccessor<TSource, TTargetValue>>, IMonPropertyViewerInputControlViewModel<TTargetValue>
    {
        private bool _showButton;
        /// <summary>
        /// True only while the Value setter is calling into the model, so notifications raised
        /// during that write are ignored by OnNextValue.
        /// </summary>
        private bool _suspendNextValue;
        private object _commandParameter;
        private object _icon;
        private object _content;
        private string _label;
        private IDisposable _accessorSubscriber;
        private IDisposable _commandSubscriber;

        private ICommand _command;

        /// <summary>
        /// The selection cast to TSource, or default when it is not one; the Value setter writes to
        /// the model only while this is set.
        /// </summary>
        protected TSource _source;
        private TTargetValue _text;

        protected MonPropertyViewerInputControlViewModel()
        {
        }

        protected abstract TTargetValue DefaultValue { get; }

        /// <summary>
        /// Base disposal runs first; either subscription can be null if InitializeCore never ran or
        /// the accessor had no command observable.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            _accessorSubscriber?.Dispose();
            _commandSubscriber?.Dispose();
        }

        protected override void InitializeCore(MonInputPropertyAccessor<TSource, TTargetValue> model)
        {
            base.InitializeCore(model);

            if (model.CommandObservable != null)
            {
                ShowButton = true;
                _commandSubscriber = model.CommandObservable.Subscribe(OnNextCommand);
            }

            // Switch drops the previous source's notifier on every selection change, so only the
            // current source feeds OnNextValue; a selection without a TSource maps to an empty
            // stream.
            _accessorSubscriber = GetSelectedObjectObservable()
                .Do(x =>
                {
                    _source = x?.UnknownModel is TSource x2 ? x2 : default;

                    // Only a missing source resets the text to DefaultValue; a valid source keeps
                    // the old text until its notifier emits.
                    if (_source is not null)
                    {
                        return;
                    }

                    _text = DefaultValue;
                    this.RaisePropertyChanged(nameof(Value));

                })
                .Select(x => x?.UnknownModel is TSource x3 ? Model.Notifier(x3) : Observable.Empty<Unit>())
                .Switch()
                .Subscribe(OnNextValue);
        }

        private void OnNextCommand(ICommand newCommand)
        {
            // A null command becomes BlockedCommand, so the button never binds to null.
            Command = newCommand ?? MonAdminUtils.BlockedCommand;
        }

        public TTargetValue Value
        {
            get => _text;
            set
            {
                // Assigning the current value again, for example "abc" twice, skips the model
                // write and keeps any existing error.
                if (Equals(_text, value))
                {
                    return;
                }

                if (_source is not null)
                {
                    _suspendNextValue = true;                   //so that the notification caused by our own change is ignored
                    try
                    {
                        _text = value;                                  //set it prematurely for setter, so that it will be verifiable
                        Model.SetValue(_source, value);                 //set the value

                        //update GUI & clear errors, we may get an exception an we will set the error then
                        _text = Model.GetValue(_source);

                        RemoveError(nameof(Value));
                        this.RaisePropertyChanged(nameof(Value));
                    }
                    catch (Exception e)
                    {
                        // The rejected value stays in _text and no change is raised, so the view
                        // keeps the typed input, such as "abc", with e.Message shown as its error.
                        AddError(nameof(Value), e.Message, true);
                    }
                    finally
                    {
                        // Cleared in finally so a failed write cannot leave later outside changes
                        // ignored.
                        _suspendNextValue = false;
                    }
                }
                else
                {
                    this.RaiseAndSetIfChanged(ref _text, value);
                }
            }
        }

        public string Label
        {
            get => _label;
            set => this.RaiseAndSetIfChanged(ref _label, value);
        }

        public object Content
        {
            get => _content;
            set => this.RaiseAndSetIfChanged(ref _content, value);
        }

        private void OnNextValue(Unit a)
        {
            if (_suspendNextValue)
            {
                return;
            }          //the change has occured to our own model, so the last set went fine, no need to take any action
            // A fresh value from the model supersedes errors from an earlier rejected edit, hence
            // ClearErrors.
            _text = Model.GetValue(_source);
            ClearErrors();
            this.RaisePropertyChanged(nameof(Value));
            OnValueChanged();
        }

        public object Icon
        {
            get => _icon;
            set => this.RaiseAndSetIfChanged(ref _icon, value);
        }

        public ICommand Command
        {
            get => _command;
            private set => this.RaiseAndSetIfChanged(ref _command, value);
        }

        public object CommandParameter
        {
            get => _commandParameter;
            set => this.RaiseAndSetIfChanged(ref _commandParameter, value);
        }

        /// <summary>
        /// Called only from OnNextValue, after a reload caused by the model side.
        /// </summary>
        protected virtual void OnValueChanged()
        {
        }

        public bool ShowButton
        {
            get => _showButton;
            private set => this.RaiseAndSetIfChanged(ref _showButton, value);
        }
    }
}
