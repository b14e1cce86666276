/*
 * Shows queued status messages one at a time on the UI thread, spacing them so each stays visible
 * briefly. ShowStatusMessage appends to an observable collection under a lock. The change stream
 * built in InitializeCore turns each collection change into a paced item and updates
 * CurrentStatusMessage for additions only. The queue exists only after InitializeCore, so messages
 * must be posted after initialization.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Properties;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel
{
    public class MonStatusBarViewModel : MonViewModelBase<MonFakeModel>
    {
        public class MonStatusBarMessage
        {
            public string Message { get; set; } = null;
        }

        private IDisposable _messageQueueDisposable;
        
        private ObservableCollection<MonStatusBarMessage> _messageQueue;
        private const int QUEUE_PACE = 100; //ms
        private const int MAX_SIZE = 50;
        
        private string _currentStatusMessage = Resources.Text_The_workspace_has_been_successfully_initialized;
        public string CurrentStatusMessage
        {
            get => _currentStatusMessage;
            private set => this.RaiseAndSetIfChanged(ref _currentStatusMessage, value);
        }

        private readonly object _queueLock = new object();

        public override void Dispose()
        {
            base.Dispose();
            _messageQueueDisposable?.Dispose();
        }

        protected override void InitializeCore(MonFakeModel model)
        {
            base.InitializeCore(model);
            
            lock (_queueLock)
            {
                _messageQueue = new ObservableCollection<MonStatusBarMessage>();

                // SelectMany flattens each change set into single changes, so several items added
                // together are still paced one by one.
                var changes = _messageQueue.ToObservableChangeSet()
                    .SelectMany(x => x);
                
                // Each change is followed by a pause of QUEUE_PACE before the next one, so a burst
                // of messages is shown one every 100 ms and idle time does not build up.
                _messageQueueDisposable = changes
                    .Select(p => Observable.Return(p).Concat(
                        Observable.Timer(TimeSpan.FromMilliseconds(QUEUE_PACE)).IgnoreElements().Select(_ => p)))
                    .Concat()
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(OnNext);
            }
        }

        private void OnNext(Change<MonStatusBarMessage> change)
        {
            if (change.Reason == ListChangeReason.Add)
            {
                CurrentStatusMessage = change.Item.Current.Message;
            }
        }

        public void ShowStatusMessage(string message)
        {
            lock (_queueLock)
            {
                // Once the queue holds more than MAX_SIZE entries, the oldest is removed before
                // each add. That removal is also a change and takes its own pacing slot, though
                // OnNext ignores it.
                if (_messageQueue.Count > MAX_SIZE)
                {
                    _messageQueue.RemoveAt(0);
                }
                
                _messageQueue.Add(new MonStatusBarMessage {Message = message});                
            }
        }
    }
}
